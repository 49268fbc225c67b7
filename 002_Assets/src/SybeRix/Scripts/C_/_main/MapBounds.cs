using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
[RequireComponent(typeof (BoxCollider))]
public class MapBounds : MonoBehaviour
{
	[NonSerialized]
	public static MapBounds com;
	
	public bool trackBounds;
	private BoxCollider bc;
	private Transform plane;
	private Transform t;
	private Renderer r;
	private Vector3 tPos;
	private Vector3 tExtents;
	
	public MapBoundNavigation leftWrapMode;
	public MapBoundNavigation rightWrapMode;
	public MapBoundNavigation topWrapMode;
	public MapBoundNavigation bottomWrapMode;
	
	public string leftLevelToLoad;
	public string rightLevelToLoad;
	public string topLevelToLoad;
	public string bottomLevelToLoad;
	
	public bool useMinimumHeightWrap;
	public float minimumHeightPosition;
	
	public MapBounds()
	{
		leftWrapMode = MapBoundNavigation.WrapRight;
		rightWrapMode = MapBoundNavigation.WrapLeft;
		topWrapMode = MapBoundNavigation.WrapBottom;
		bottomWrapMode = MapBoundNavigation.WrapTop;
		leftLevelToLoad = string.Empty;
		rightLevelToLoad = string.Empty;
		topLevelToLoad = string.Empty;
		bottomLevelToLoad = string.Empty;
		useMinimumHeightWrap = true;
		minimumHeightPosition = 500;
	}
	
	public virtual void Awake()
	{
		com = this;
		trackBounds = false;
	}
	
	public virtual IEnumerator StartTracking()
	{
		yield return new WaitForSeconds(2);
		trackBounds = true;
	}
	
	public virtual IEnumerator Start()
	{
		t = transform;
		r = (Renderer) GetComponent(typeof (Renderer));
		if (bc == null && GetComponent(typeof (BoxCollider)) != null)
			bc = (BoxCollider) GetComponent(typeof (BoxCollider));
		while (PlaneBody.com == null)
			yield return null;
		if (PlaneBody.com != null)
			plane = PlaneBody.com.transform;
		InvokeRepeating("TrackPlane", 0.5f, 0.5f);
		if (t.parent != null && t.parent.localScale != Vector3.one)
			Debug.Log("MAP BOUNDS: The parent object of the map bounds is not scaled (1,1,1), this may cause problems!");
	}
	
	public virtual void TrackPlane()
	{
		bool _true = true;
		if (plane != null
			&& trackBounds == _true)
		{
			tPos = r.bounds.center;
			tExtents = r.bounds.extents;
			if (plane.position.x < tPos.x - tExtents.x)
			{
				Debug.Log("MAP BOUNDS: Plane is too far left!");
				NavigationAction(MapBoundsTriggeredFrom.Left, leftWrapMode, leftLevelToLoad);
			}
			else if (plane.position.x > tPos.x + tExtents.x)
			{
				Debug.Log("MAP BOUNDS: Plane is too far right!");
				NavigationAction(MapBoundsTriggeredFrom.Right, rightWrapMode, rightLevelToLoad);
			}
			if (plane.position.z < tPos.z - tExtents.z)
			{
				Debug.Log("MAP BOUNDS: Plane is too far down!");
				NavigationAction(MapBoundsTriggeredFrom.Bottom, bottomWrapMode, bottomLevelToLoad);
			}
			else if (plane.position.z > tPos.z + tExtents.z)
			{
				Debug.Log("MAP BOUNDS: Plane is too far up!");
				NavigationAction(MapBoundsTriggeredFrom.Top, topWrapMode, topLevelToLoad);
			}
		}
	}
	
	public virtual void NavigationAction(MapBoundsTriggeredFrom triggeredFrom, MapBoundNavigation action, string levelToLoad)
	{
		Debug.Log(RuntimeServices.op_Addition("MAP BOUNDS: NAVIGATION ACTION -Triggered From: ", triggeredFrom.ToString()));
		if (plane != null)
		{
			float _position;
			if (action == MapBoundNavigation.WrapLeft)
			{
				_position = tPos.x - tExtents.x + 25;
				Vector3 _position1 = plane.position;
				Vector3 _temp1 = _position1;
				float _temp2 = _temp1.x = _position;
				Vector3 _position3;
				plane.position = _position3 = _temp1;
			}
			else if (action == MapBoundNavigation.WrapRight)
			{
				_position = tPos.x + tExtents.x - 25;
				Vector3 _position4 = plane.position;
				Vector3 _temp3 = _position4;
				float _temp4 = _temp3.x = _position;
				Vector3 _position6;
				plane.position = _position6 = _temp3;
			}
			else if (action == MapBoundNavigation.WrapBottom)
			{
				_position = tPos.z - tExtents.z + 25;
				Vector3 _position7 = plane.position;
				Vector3 _temp5 = _position7;
				float _temp6 = _temp5.z = _position;
				Vector3 _position9;
				plane.position = _position9 = _temp5;
			}
			else if (action == MapBoundNavigation.WrapTop)
			{
				_position = tPos.z + tExtents.z - 25;
				Vector3 _position10 = plane.position;
				Vector3 _temp7 = _position10;
				float _temp8 = _temp7.z = _position;
				Vector3 _position12;
				plane.position = _position12 = _temp7;
			}
			else if (action == MapBoundNavigation.LoadNewLevel)
			{
				Debug.Log(RuntimeServices.op_Addition("MAP BOUNDS - Load New Level: ", levelToLoad));
				Debug.Log("MAP BOUNDS ** THIS IS NOT IMPLEMENTED YET!");
			}
			if (useMinimumHeightWrap)
			{
				if (plane.position.y < minimumHeightPosition)
				{
					_position = minimumHeightPosition;
					Vector3 _position13 = plane.position;
					Vector3 _temp9 = _position13;
					float _temp10 = _temp9.y = _position;
					Vector3 _position15;
					plane.position = _position15 = _temp9;
				}
			}
		}
	}
}
