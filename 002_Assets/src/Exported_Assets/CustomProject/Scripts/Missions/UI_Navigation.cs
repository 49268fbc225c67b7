/*
 * Holds serializable settings and UI references for waypoint navigation: arrow textures and Image
 * elements, the target waypoint and its label, opacity, spacing, and flags for facing and
 * on-screen state. It has no behaviour of its own.
 */
using System;
 using UnityEngine;
 using UnityEngine.UI;
[System.Serializable]

public class UI_Navigation
{
	public bool enable=false;
	public float opacity=0f;
	
	public Texture2D leftArrow;
	public Texture2D rightArrow;
	public Texture2D downArrow;
	
	public Transform wayPoint;
	public string wayPointLabel;
	public float leftOrRight;
	public float frontSpace=50f;
	public bool facingTarget=false;
	public bool wayPointOnScreen=false;
	
	
		
	public UnityEngine.UI.Image leftArrowUI;
	public UnityEngine.UI.Image rightArrowUI;
	public UnityEngine.UI.Image downArrowUI;
	public RectTransform downArrowUIRT;
	public UnityEngine.UI.Text downArrowLabelUI;
}
