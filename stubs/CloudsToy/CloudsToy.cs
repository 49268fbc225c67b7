// Stand-in for the CloudsToy cloud renderer asset: holds the settings the scripts set; draws nothing.
using UnityEngine;

public class CloudsToy : MonoBehaviour
{
	public int NumberClouds = 100;
	public float TintStrength = 100;
	public Color CloudColor = Color.white, MainColor = Color.white, SecondColor = Color.grey;
}
