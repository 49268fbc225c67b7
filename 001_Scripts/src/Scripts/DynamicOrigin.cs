using UnityEngine;
using System.Collections;
 
/// <summary>
/// Floating origin: every check period, if the camera is farther than threshold from the world
/// origin, all root objects are moved back by the camera offset so coordinates stay small.
/// </summary>
[RequireComponent(typeof(Camera))]
public class DynamicOrigin : MonoBehaviour {
  //Variables
  public static DynamicOrigin com;
  
  public static bool started = false;
  
  public float threshold = 100f; //how far should the camera get away from the center (in radius) before shifting?
  public float physicsThreshold = 1000f; //how far should the camera get away from the center (in radius) before shifting with rigidbody.sleepThreshold set?
  public float sleepThreshold = 0.14f; //what should the default sleep thresh be set as after the main shift has ended?
  public bool ignoreHeight = true; //should shifting be done on the Y plane?
  public float updateEveryXSecs = 1f; //how often should we check if player is at the center?
  private float timer; //{don't touch}, used for counting time between checks
  public Transform[] transforms; //{auto-generated} list of all transforms
  public Rigidbody[] rigidbodies; //{auto-generated} list of all rigidbodies
  public bool fixOnThisFrame; //{auto-generated} used in LateUpdate{} and OnRenderObject{} to determine when to shift
  public Vector3 cameraPosition = Vector3.zero; //{don't touch} what is the camera position

  void Awake() {
    DynamicOrigin.com = this;
    started = false;
  }
  
  IEnumerator Start() {
    Debug.Log("DYNAMIC ORIGIN: Started!");
    
    // Waits one frame so objects created in other Awake/Start calls are included in the lists.
    yield return 0;
    
    fixOnThisFrame = true;
    // The lists are built here only, so objects created later are not shifted.
    UpdateLists ();
  }
  
  //Regular Editor Methods
  void LateUpdate () {
    if(timer > 0) {
      timer -= Time.deltaTime;
    } else {
      timer = updateEveryXSecs;
     
      fixOnThisFrame = true;
    }
  }
  
  //Custom Methods
  void UpdateLists() {//updates lists used for fixing
    

    //transforms
    ArrayList newTransforms = new ArrayList();
    newTransforms.Clear();
    
    foreach (Transform r in (Transform[])FindObjectsOfType(typeof(Transform))) {
      // Layer 5 is Unity's built-in UI layer; those objects are never shifted.
      if(r != null && r.gameObject.layer != 5) {
        newTransforms.Add(r);
      }
    }
    
    transforms = new Transform[newTransforms.Count];
    newTransforms.CopyTo(transforms);
    
    //rigidbodies
    ArrayList newRigidbodies = new ArrayList();
    newRigidbodies.Clear();
    
    foreach (Rigidbody r in (Rigidbody[])FindObjectsOfType(typeof(Rigidbody))) {
      if(r != null) {
        newRigidbodies.Add(r);
      }
    }
    
    rigidbodies = new Rigidbody[newRigidbodies.Count];
    newRigidbodies.CopyTo(rigidbodies);
    
  }
  
  /// <summary>
  /// Runs after each camera render; the flag limits it to one shift per check period, whichever
  /// render comes first.
  /// </summary>
  public void OnRenderObject() {//shifts on OnRenderObject
    if(fixOnThisFrame) {//if YES
      fixOnThisFrame = false; //FALSE - do not fix yet
      
      //assign where i am
      cameraPosition = this.gameObject.transform.position;
      if(ignoreHeight) {//ignore height?
        cameraPosition.y = 0f;//DONT CHANGE MY HEIGHT
      }
      
      // With ignoreHeight, a camera at (80, 500, 60) tests as (80, 0, 60), magnitude 100, which
      // does not exceed 100, so nothing shifts.
      if(cameraPosition.magnitude > threshold) { //if i am more than N
        //transforms
        foreach (Transform t in transforms) {
          if(t != null) {
            // Only root objects move; children follow their parents, so moving them too would
            // shift them twice.
            if(t.parent == null && t.gameObject.layer != 5) {
              t.position -= cameraPosition;//move towards world origin
            }
          }
        }
        
        //rigidbodies
        if(physicsThreshold >= 0) { //if we are not ignoring physics
          // A negative physicsThreshold skips this block, leaving sleep thresholds untouched.
          foreach (Rigidbody r in rigidbodies) {
            if(r != null) {
              // Uses the position after the shift above.
              if(r.gameObject.transform.position.magnitude > physicsThreshold) {
              
                r.sleepThreshold  = float.MaxValue;//Disable sleeping
                
              } else {
              
                r.sleepThreshold = sleepThreshold;//Allow sleeping
                
              }
            }
          }
        }
      }
      
      // Set after the first check, whether or not a shift happened.
      started = true;
    }
  }
}
