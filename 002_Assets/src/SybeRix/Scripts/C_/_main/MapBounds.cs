/*
 * Keeps the player's plane inside the X/Z rectangle covered by this object's renderer bounds.
 * Start waits until PlaneBody.com exists, then polls TrackPlane every half second. TrackPlane does
 * nothing until the StartTracking coroutine turns trackBounds on after two seconds. When the plane
 * leaves an edge, NavigationAction applies that edge's wrap mode, which moves the plane 25 units
 * inside the chosen edge and can lift it to a minimum height.
 */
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
		// Tracking starts off, so the plane is not wrapped before StartTracking enables it.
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
		// Checks once per frame until the plane registers itself; plane is assigned only after
		// this loop ends.
		while (PlaneBody.com == null)
			yield return null;
		if (PlaneBody.com != null)
			plane = PlaneBody.com.transform;
		// Runs every 0.5 s instead of every frame, with the first check half a second in.
		InvokeRepeating("TrackPlane", 0.5f, 0.5f);
		if (t.parent != null && t.parent.localScale != Vector3.one)
			Debug.Log("MAP BOUNDS: The parent object of the map bounds is not scaled (1,1,1), this may cause problems!");
	}
	
	public virtual void TrackPlane()
	{
		if (plane != null
			&& trackBounds)
		{
			// World-space bounds are re-read on each tick, so moving or scaling this object shifts
			// the limits. tPos and tExtents are kept for NavigationAction to reuse.
			tPos = r.bounds.center;
			tExtents = r.bounds.extents;
			// Left/right and down/up are checked separately, so leaving through a corner can
			// trigger two actions in one tick.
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
			if (action == MapBoundNavigation.WrapLeft)
			{
				Vector3 position = plane.position;
				// Example: a centre x of 0 and an extent of 1000 put the plane at x = -975, 25
				// units inside the left edge. By default, leaving on the right wraps here.
				position.x = tPos.x - tExtents.x + 25;
				plane.position = position;
			}
			else if (action == MapBoundNavigation.WrapRight)
			{
				Vector3 position = plane.position;
				position.x = tPos.x + tExtents.x - 25;
				plane.position = position;
			}
			else if (action == MapBoundNavigation.WrapBottom)
			{
				Vector3 position = plane.position;
				position.z = tPos.z - tExtents.z + 25;
				plane.position = position;
			}
			else if (action == MapBoundNavigation.WrapTop)
			{
				Vector3 position = plane.position;
				position.z = tPos.z + tExtents.z - 25;
				plane.position = position;
			}
			else if (action == MapBoundNavigation.LoadNewLevel)
			{
				Debug.Log(RuntimeServices.op_Addition("MAP BOUNDS - Load New Level: ", levelToLoad));
				Debug.Log("MAP BOUNDS ** THIS IS NOT IMPLEMENTED YET!");
			}
			// Runs after any wrap, so a plane below minimumHeightPosition (500 by default) is
			// raised to it whenever an edge action fires.
			if (useMinimumHeightWrap)
			{
				if (plane.position.y < minimumHeightPosition)
				{
					Vector3 position = plane.position;
					position.y = minimumHeightPosition;
					plane.position = position;
				}
			}
		}
	}
}
