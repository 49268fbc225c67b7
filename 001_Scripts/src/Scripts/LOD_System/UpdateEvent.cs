using UnityEngine;
using System.Collections;

//Used for updating terrain that is listening
public class UpdateEvent : MonoBehaviour {
  public static UpdateEvent com;
  
  public bool debugMode = false;
  private Vector3 lastPosition;
  private Transform myTransform;
  
  /// <summary>
  /// TileStream tests near, then mid, then far in order, so these must ascend; a mid below near
  /// would never be reached.
  /// </summary>
  [Header("LOD Distances")]
  public int near = 1200; //2048
  public int mid = 3250; //1024
  public int far = 8000; //+2048 Far is cut off by fog so after distance has past just dont try to load more res
  /// <summary>
  /// Only inequality with a listener's last seen value matters, so wrap-around on overflow still
  /// signals a change.
  /// </summary>
  [HideInInspector]
  public int updateChanger = 0;//Used for updating meshes that are being listened to it swaps values changed on update
  /// <summary>
  /// Movement is measured from the point of the last trigger, not per second.
  /// </summary>
  public int updateDistanceThreshold = 40; //maps update at 40m
  //dist
  [Header("Distance Resolutions Ultra")]
  public LODRes nearResUltra;
  /// <summary>
  /// nearResUltra has no default, so it is None and loads the unsuffixed base texture.
  /// </summary>
  public LODRes midResUltra = LODRes.x2048;
  public LODRes farResUltra = LODRes.x512;
  public LODRes mapResUltra = LODRes.x256;
  //dist
  [Header("Distance Resolutions High")]
  public LODRes nearResHigh = LODRes.x2048;
  public LODRes midResHigh = LODRes.x512;
  public LODRes farResHigh = LODRes.x256;
  public LODRes mapResHigh = LODRes.x256;
  //dist
  [Header("Distance Resolutions Good")]
  public LODRes nearResGood = LODRes.x1024;
  public LODRes midResGood = LODRes.x512;
  public LODRes farResGood = LODRes.x128;
  public LODRes mapResGood = LODRes.x256;
  //dist
  [Header("Distance Resolutions Standard")]
  public LODRes nearResStandard = LODRes.x512;
  public LODRes midResStandard = LODRes.x256;
  public LODRes farResStandard = LODRes.x128;
  public LODRes mapResStandard = LODRes.x128;
  //dist
  [Header("Distance Resolutions Low")]
  public LODRes nearResLow = LODRes.x256;
  public LODRes midResLow = LODRes.x128;
  public LODRes farResLow = LODRes.x128;
  public LODRes mapResLow = LODRes.x128;
  
  //folders
  public string resourceDirectory = string.Empty;//Where the resource directory is - can be left as "", just put folders in order. Files are named in the format -baseassetname_lod#

  private void Awake(){
    com = this;
  }

  private void Start(){
    myTransform = this.transform;
    // The coroutine runs its first check before lastPosition is set, so it compares against the
    // origin; starting more than 40 units away bumps updateChanger at once.
    StartCoroutine(customUpdate());
    lastPosition = gameObject.transform.position;
  }

  IEnumerator customUpdate () {//Gameobject update but async, we use a cheaply recalculated gameobject for updates instead of having this be in update so the effect
                                //doesnt become expensive over distance, also its a LOD system.
    while(true)
    {
      if(Vector3.Distance(myTransform.position, lastPosition) > updateDistanceThreshold)//If we pass a threshold, update
      {
        updateChanger++;
        lastPosition = myTransform.position;
      }
      yield return new WaitForSeconds(1.0f);//update on every second
    }
  }

  /// <summary>
  /// Listeners still notice only on their next two-second poll.
  /// </summary>
  public void ForceUpdate(){//ForceUpdate NOW
    updateChanger ++;
    lastPosition = myTransform.position;
  }
    
}
