using UnityEngine;
using System.Collections;
using System.Threading;
using System.Collections.Generic;

/// <summary>
/// Swaps this renderer's texture between LOD resources by distance from the UpdateEvent object. LOD
/// values: 0 near, 1 mid, 3 far, 4 beyond far, 5 map.
/// </summary>
public class TileStream : MonoBehaviour {
  /// <summary>
  /// Starts at 4, so a first update beyond far returns at once with the renderer still hidden.
  /// </summary>
  private int LOD = 4;
  private Texture activeTexInMemory;//Used for changing textures on the fly
  private UpdateEvent updater;//Used for listening in on None Thread Objects
  private Material material; //Used for accessing material
  public bool loadingResources;
  public bool destroyWhenResourcesAreLoaded;

  private string fullResName;//Used for getting the full path of this assets texture
  private Renderer myRenderer;
  private bool adjustMipMapBias = true;
  private bool setEmissionTexture = true;
  private bool dynamicAnisoLevels = true;

  //resource cache
  private LODRes res;
  private int lastUpdateNum = 0;
  private Vector3 myPos;
  private Transform player;
  private float dist;
  private ResourceRequest request;
  private int mainTexID;
  private int emissionTexID;
  private bool dynamicShadows = false;
  private bool useAsync = false;

  IEnumerator Start() {
    if(gameObject.GetComponent<Renderer>() == null){ //We got problems here.
      Destroy(this);
      yield break;
    }
    while(Camera.main == null){ //Camera isn't loaded yet. Coroutine try again later
      yield return 0;
    }

    myRenderer = GetComponent<Renderer>();
    material = GetComponent<Renderer>().material;

    mainTexID = Shader.PropertyToID("_MainTex");
    emissionTexID = Shader.PropertyToID("_EmissionMap");


    
    // Strips the 11-character " (Instance)" suffix, e.g. "Tile_03 (Instance)" gives "Tile_03". A
    // name shorter than 11 characters throws.
    fullResName = material.name.Substring(0, material.name.Length - 11);//Remove " (instance)" Name of resource without lod #

    // Hidden until an update decides visibility.
    myRenderer.enabled = false;
    // The main camera must carry an UpdateEvent, or the next line throws.
    updater = Camera.main.GetComponent<UpdateEvent>();//Quick getting for updater
    player = updater.transform;
    StartCoroutine(waitForUpdate());//Start coroutine for updates
    // The first update runs at once instead of waiting for the first change.
    StartCoroutine(("onUpdateTerrain"));

    if(updater.debugMode)//Diffuse shader for debug purposes
      {
      material.shader = Shader.Find("Legacy Shaders/Diffuse");  
    }
  }

  IEnumerator waitForUpdate () {
    while(updater != null && !destroyWhenResourcesAreLoaded)//Wait until we are destroyed or game exits to shutdown coroutine
    {
      // Skipped while a load runs; lastUpdateNum is not updated then, so the change is picked up
      // on a later poll.
      if(updater.updateChanger != lastUpdateNum && !loadingResources)//going to use this to update, dont use threads here messes with stuff.
      {
        StartCoroutine(("onUpdateTerrain"));
        lastUpdateNum = updater.updateChanger;
      }
      yield return new WaitForSeconds(2f);//Wait for more updates.
      }
  }

  IEnumerator onUpdateTerrain() {//Called on update
    myPos = myRenderer.bounds.center;//Center of this object
    // Distance is measured from a point 2 units ahead of the player.
    dist = Vector3.Distance(player.position + (player.forward * 2), myPos);
    if(dist < updater.near)//near res
    {
      if(LOD == 0)
        yield break;
      // LOD is set before loading. If the load fails, LOD still holds the new band, so that band
      // is not retried until the tile passes into another band.
      LOD = 0;//Locking this and keeping track of LOD changes, Same for all Lods

      loadingResources = true;
      if (useAsync) {
        // Path is resourceDirectory + "/" + base name + suffix, e.g. "Terrain/Tile_03_lod2".
        request = Resources.LoadAsync(updater.resourceDirectory + "/" + fullResName + getLodSuffix(0));//Requesting our resource Async
        yield return request;//waiting
        if (request != null)
          if (request.isDone)
            if (request.asset != null)
              activeTexInMemory = request.asset as Texture;
      }
      else {
        activeTexInMemory = Resources.Load(updater.resourceDirectory + "/" + fullResName + getLodSuffix(0)) as Texture;
      }
      if(activeTexInMemory != null) {                           //Passed out null refrences
        if(dynamicAnisoLevels && activeTexInMemory != null)
          activeTexInMemory.anisoLevel = 3;
        if(adjustMipMapBias && activeTexInMemory != null)
          activeTexInMemory.mipMapBias = -.75f;
        if (dynamicShadows)
          gameObject.layer = 26;
		if(updater.debugMode)
          material.color = new Color(1, 0, 0);
      }
      else {
        loadingResources = false;
        yield break;
      }
    }
    else if(dist < updater.mid)//Mid Res
    {
      if(LOD == 1)
        yield break;
      LOD = 1;//Locking this and keeping track of LOD changes, Same for all Lods

      loadingResources = true;
      if (useAsync) {
        request = Resources.LoadAsync(updater.resourceDirectory + "/" + fullResName + getLodSuffix(1));//Requesting our resource Async
        yield return request;//waiting
        if (request != null)
          if (request.isDone)
            if (request.asset != null)
              activeTexInMemory = request.asset as Texture;
      }
      else {
        activeTexInMemory = Resources.Load(updater.resourceDirectory + "/" + fullResName + getLodSuffix(1)) as Texture;
      }

      if(activeTexInMemory != null) {                           //Passed out null refrences
        if(dynamicAnisoLevels && activeTexInMemory != null)
          activeTexInMemory.anisoLevel = 0;
        if(adjustMipMapBias && activeTexInMemory != null)
          activeTexInMemory.mipMapBias = -.75f;
        if (dynamicShadows)
          gameObject.layer = 14;
		if(updater.debugMode)
          material.color = new Color(0, 1, 0);
      }
      else {
        loadingResources = false;
        yield break;
      }
    }
    else if(dist < updater.far)//Far Res
    {
      // The far band stores LOD 3 but asks for suffix level 2.
      if(LOD == 3)
        yield break;
      LOD = 3;//Locking this and keeping track of LOD changes, Same for all Lods

      loadingResources = true;
      if (useAsync) {
        request = Resources.LoadAsync(updater.resourceDirectory + "/" + fullResName + getLodSuffix(2));//Requesting our resource Async
        yield return request;//waiting
        if (request != null)
          if (request.isDone)
            if (request.asset != null)
              activeTexInMemory = request.asset as Texture;
      }
      else {
        activeTexInMemory = Resources.Load(updater.resourceDirectory + "/" + fullResName + getLodSuffix(2)) as Texture;
      }
      if(activeTexInMemory != null) {                           //Passed out null refrences
        if(dynamicAnisoLevels && activeTexInMemory != null)
          activeTexInMemory.anisoLevel = 0;
        if(adjustMipMapBias && activeTexInMemory != null)
          activeTexInMemory.mipMapBias = -.75f;
		if(updater.debugMode)
          material.color = new Color(0, 0, 1);
        if(dynamicShadows)
          gameObject.layer = 14;
      }
      else {
        loadingResources = false;
        yield break;
      }
    }
    else if(dist > updater.far)//beyond far limit, disable render
    {
      if(LOD == 4)
        yield break;
      LOD = 4;
      // A null texture clears the material slots, so the unload below can release the old texture.
      activeTexInMemory = null;
    }
      
    // Visible only inside the far distance.
    myRenderer.enabled = dist < updater.far;
    material.SetTexture(mainTexID, activeTexInMemory);

    if(setEmissionTexture)
        material.SetTexture(emissionTexID, activeTexInMemory);

    // Frees textures no longer referenced, such as the previous LOD's.
    Resources.UnloadUnusedAssets();
    // Waits one frame, then removes the component; the polling loop also stops on this flag.
    if(destroyWhenResourcesAreLoaded) {
      yield return 0;
      Destroy(this);
    }
    loadingResources = false;
  }

  string getLodSuffix(int distLevel) {//Finds suitable resolution based on distance and quality settings.
    // Quality levels outside 0–4 keep x4096. x4096 has no suffix case and returns null, and null
    // concatenates as empty, so it loads the unsuffixed base name, as None does.
    res = LODRes.x4096;
    if (distLevel == 0) {
      if (QualitySettings.GetQualityLevel() == 4) {
        res = updater.nearResUltra;
      }
      if (QualitySettings.GetQualityLevel() == 3) {
        res = updater.nearResHigh;
      }
      if (QualitySettings.GetQualityLevel() == 2) {
        res = updater.nearResGood;
      }
      if (QualitySettings.GetQualityLevel() == 1) {
        res = updater.nearResStandard;
      }
      if (QualitySettings.GetQualityLevel() == 0) {
        res = updater.nearResLow;
      }
  }
    else if (distLevel == 1) {
      if (QualitySettings.GetQualityLevel() == 4) {
        res = updater.midResUltra;
      }
      if (QualitySettings.GetQualityLevel() == 3) {
        res = updater.midResHigh;
      }
      if (QualitySettings.GetQualityLevel() == 2) {
        res = updater.midResGood;
      }
      if (QualitySettings.GetQualityLevel() == 1) {
        res = updater.midResStandard;
      }
      if (QualitySettings.GetQualityLevel() == 0) {
        res = updater.midResLow;
      }
    }
    else if (distLevel == 2) {
      if (QualitySettings.GetQualityLevel() == 4) {
        res = updater.farResUltra;
      }
      if (QualitySettings.GetQualityLevel() == 3) {
        res = updater.farResHigh;
      }
      if (QualitySettings.GetQualityLevel() == 2) {
        res = updater.farResGood;
      }
      if (QualitySettings.GetQualityLevel() == 1) {
        res = updater.farResStandard;
      }
      if (QualitySettings.GetQualityLevel() == 0) {
        res = updater.farResLow;
      }
    }
    else if (distLevel == 3) {
      if (QualitySettings.GetQualityLevel() == 4) {
        res = updater.mapResUltra;
      }
      if (QualitySettings.GetQualityLevel() == 3) {
        res = updater.mapResHigh;
      }
      if (QualitySettings.GetQualityLevel() == 2) {
        res = updater.mapResGood;
      }
      if (QualitySettings.GetQualityLevel() == 1) {
        res = updater.mapResStandard;
      }
      if (QualitySettings.GetQualityLevel() == 0) {
        res = updater.mapResLow;
      }
    }

    if(res == LODRes.None)
      return string.Empty;


    if(res == LODRes.x2048){
      return("_lod1");
    }
    if(res == LODRes.x1024){
      return("_lod2");
    }
    if(res == LODRes.x512){
      return("_lod3");
    }
    if(res == LODRes.x256){
      return("_lod4");
    }
    if(res == LODRes.x128){
      return("_lod5");
    }

    return null;
  }

  //Called when we should only use map textures
  public IEnumerator OnMapEntered() {
    // Distance updates also take over from here, since LOD 5 matches none of their bands.
    if (LOD == 5)
      yield break;
    LOD = 5;

    loadingResources = true;
    if (useAsync) {
      request = Resources.LoadAsync(updater.resourceDirectory + "/" + fullResName + getLodSuffix(3));//Requesting our resource Async
      yield return request;//waiting
      if (request != null)
        if (request.isDone)
          if (request.asset != null)
            activeTexInMemory = request.asset as Texture;
    }
    else {
      activeTexInMemory = Resources.Load(updater.resourceDirectory + "/" + fullResName + getLodSuffix(3)) as Texture; //Sync load as its easy
    }
    if(activeTexInMemory != null) {                           //Passed out null refrences
      if(dynamicAnisoLevels && activeTexInMemory != null)
        activeTexInMemory.anisoLevel = 0;
      if(adjustMipMapBias && activeTexInMemory != null)
        activeTexInMemory.mipMapBias = -2;
      if(updater.debugMode)
        material.color = new Color(0, 0, 1);
    }
    else {
      yield break;
    }

    if(activeTexInMemory != null)
      myRenderer.enabled = true;

    material.SetTexture(mainTexID, activeTexInMemory);
    if(setEmissionTexture)
      material.SetTexture(emissionTexID, activeTexInMemory);

    Resources.UnloadUnusedAssets();//Update
  }
}

public enum LODRes{
  None = 0,
  x4096 = 1,
  x2048 = 2,
  x1024 = 3,
  x512 = 4,
  x256 = 5,
  x128 = 6
}
