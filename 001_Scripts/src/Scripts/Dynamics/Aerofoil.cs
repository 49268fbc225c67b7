/*
 * Holds three curves set in the inspector, as data only; runs no logic.
 */
using UnityEngine;
 
[AddComponentMenu("UnityFS/Dynamics/Aerofoil")]
public class Aerofoil : MonoBehaviour {
  public AnimationCurve	CL;
  public AnimationCurve	CD;
  public AnimationCurve	CM;
}
