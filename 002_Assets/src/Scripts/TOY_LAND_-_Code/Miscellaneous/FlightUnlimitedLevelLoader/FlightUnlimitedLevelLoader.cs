/*
 * Shows a loading screen that stays alive across scene changes and loads a target scene chosen
 * from PlayerPrefs, passing through an intermediate "Load Level" scene. For targets other than the
 * main menu, it also loads the plane, camera controller, UI camera and sky prefabs from Resources
 * and instantiates them. Awake keeps the object across loads and hides the UI. The Start coroutine
 * runs the whole sequence and advances stage and stageDescription, which Update turns into the
 * label, the fill bar and a shared alpha every frame. At the end the UI cross-fades out and the
 * object destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

[System.Serializable]
public class FlightUnlimitedLevelLoader : MonoBehaviour
{
   /// <summary>
   /// Overwritten in Start from LOAD_MISSION or LEVEL_TO_LOAD; the value "Main Menu" also makes
   /// Start skip the prefab loading.
   /// </summary>
   public string loadLevelPath = "Main Menu";

   public string planePath = "Prefabs/Planes/AIRPLANE - Lancer H5";

   public string camControllerPath = "Prefabs/Core/Camera Controller";
   public string camControllerPathFastest = "Prefabs/Core/Camera Controller Fastest";

   public string uiCameraPath = "Prefabs/Core/UI Camera";

   public string unistormPath = "Prefabs/Core/UniStorm FU2K16";

   /// <summary>
   /// Runs from 0 to 8; Update drives the bar toward 0.125 * stage, so stage 4 means half full and
   /// stage 8 means full (1.0).
   /// </summary>
   public int stage = 0;

   public string stageDescription = "Preparing Load Paths ...";

   //UI
   public Texture2D black;
   /// <summary>
   /// Shared opacity that Update copies onto the panel, text and loader every frame.
   /// </summary>
   public float alpha = 0;
   public Image panel;
   public Text text;
   public Image loader;
   //UI

   //Every Frame
   public void Update()
   {
       //UI
       if (panel != null)
       {
           Color panelColor = panel.color;
           panelColor.a = alpha;
           panel.color = panelColor;
       }

       if (text != null)
       {
           Color textColor = text.color;
           textColor.a = alpha;
           text.color = textColor;
       }

       if (loader != null)
       {
           Color loaderColor = loader.color;
           loaderColor.a = alpha;
           loader.color = loaderColor;
       }

       if (text != null) text.text = "<b>LOADING</b>\n<i>" + stageDescription + "</i>";
       // Moves at most 0.05 per frame, so the bar animates: going from 0 to stage 1 (0.125) takes
       // three frames (0.05, 0.10, 0.125).
       if (loader != null) loader.fillAmount = Mathf.MoveTowards(loader.fillAmount, 0.125f * stage, 0.05f);
       //UI
   }
   //Every Frame

   //Awake
   public void Awake()
   {
      // Start yields across LoadSceneAsync, so the object must survive the scene swap; without
      // this call it would be destroyed with the old scene and the sequence would stop.
      DontDestroyOnLoad(gameObject);
      transform.position = Vector3.zero;

      //UI
      if (loader != null) loader.fillAmount = 0;
      // Update rewrites the colour alpha from this field, so it must start at 0 as well as the
      // colours.
      alpha = 0;

      if (panel != null)
      {
            Color panelColor = panel.color;
            panelColor.a = 0;
            panel.color = panelColor;
      }

      if (text != null)
      {
            Color textColor = text.color;
            textColor.a = 0;
            text.color = textColor;
      }

      if (loader != null)
      {
            Color loaderColor = loader.color;
            loaderColor.a = 0;
            loader.color = loaderColor;
      }
      //UI
   }
   //Awake

   //Coroutine
   public IEnumerator Start()
   {
       // Resets the time scale so the deltaTime-driven fade and WaitForSeconds still advance if
       // the previous scene left time paused.
       Time.timeScale = 1f;
       stage = 0;
       stageDescription = "Setting Up Resources...";

       //UI
       while (alpha < 1)
       {
          // The lower clamp keeps the fade moving even when frame times are tiny. At 60 fps (about
          // 0.0167 s per frame) alpha gains about 0.0083 per frame, so the fade takes about 2 s.
          // The upper clamp limits each step to 0.5.
          alpha += Mathf.Clamp(Time.deltaTime, 0.005f, 1f) * 0.5f;
          yield return null;
       }

       // The loop can overshoot past 1, so alpha is snapped to exactly 1.
       alpha = 1;

       // Mission path: loads the mission scene directly, with no prefab loading, and jumps from
       // stage 1 to stage 8.
       if (PlayerPrefs.HasKey("LOAD_MISSION") == true)
       {
          loadLevelPath = PlayerPrefs.GetString("LOAD_MISSION");

          Debug.Log("FLIGHT UNLIMITED LEVEL LOADER: Changing Scene To 'Load Level'");

          AsyncOperation asyncLoadLevel = SceneManager.LoadSceneAsync("Load Level");
          // Yielding an AsyncOperation resumes the coroutine only after the scene has finished
          // loading.
          yield return asyncLoadLevel;

          Debug.Log("FLIGHT UNLIMITED LEVEL LOADER: Unloading Assets and performing garbage collection ...");
          // Once "Load Level" has replaced the previous scene, that scene's unused assets can be
          // released before the garbage collector runs; each step gets a frame of its own.
          Resources.UnloadUnusedAssets();
          yield return null;
          System.GC.Collect();
          yield return null;

          stage = 1; //1
          stageDescription = "Loading Mission " + loadLevelPath + "...";

          AsyncOperation asyncLoadMission = SceneManager.LoadSceneAsync(loadLevelPath);
          yield return asyncLoadMission;
       }
       else
       {
          yield return new WaitForSeconds(1); //Wait so the Resource Preparation in Load Level can complete!

          Resources.UnloadUnusedAssets();
          yield return null;

          if (PlayerPrefs.HasKey("LEVEL_TO_LOAD") == true)
             loadLevelPath = PlayerPrefs.GetString("LEVEL_TO_LOAD");
          else
          {
            Debug.Log("FLIGHT UNLIMITED LEVEL LOADER: Level To Load PlayerPrefs Key was not found. reverting to default!");
            loadLevelPath = "Main Menu";
          }

          Debug.Log("FLIGHT UNLIMITED LEVEL LOADER: Changing Scene To 'Load Level'");

          AsyncOperation asyncLoadLevel = SceneManager.LoadSceneAsync("Load Level");
          yield return asyncLoadLevel;

          Debug.Log("FLIGHT UNLIMITED LEVEL LOADER: Unloading Assets and performing garbage collection ...");
          Resources.UnloadUnusedAssets();
          yield return null;
          System.GC.Collect();
          yield return null;

          stage = 1;
          stageDescription = "Loading " + loadLevelPath + "...";

          AsyncOperation asyncLoadLevelPath = SceneManager.LoadSceneAsync(loadLevelPath);
          yield return asyncLoadLevelPath;

          stage = 2;

          stageDescription = "Preparing Object Paths ...";

          if (PlayerPrefs.HasKey("PLANE_TO_LOAD") == true)
             planePath = PlayerPrefs.GetString("PLANE_TO_LOAD");
          else
          {
             Debug.Log("FLIGHT UNLIMITED LEVEL LOADER: Plane To Load PlayerPrefs Key was not found. reverting to default!");
             planePath = "Prefabs/Planes/AIRPLANE - Lancer H5";
          }

          // The main menu needs no plane or camera, so the bar goes straight from stage 2 to stage
          // 8.
          if (loadLevelPath != "Main Menu")
          {
             stage = 3;

             // Each request is awaited before the next one starts, and the label is refreshed
             // while it waits.
             ResourceRequest loadPlane = Resources.LoadAsync(planePath);

             while (!loadPlane.isDone)
             {
                stageDescription = "Loading Plane ...";
                yield return null;
             }

             stage = 4;

             ResourceRequest loadCamController = null;
             // Quality levels 0 and 1 use the "Fastest" camera controller prefab; all other levels
             // use the normal one.
             if (QualitySettings.GetQualityLevel() < 2)
             {
                Debug.Log("FLIGHT UNLIMITED LEVEL LOADER: Loading Cam Controller (Fastest)");

                loadCamController = Resources.LoadAsync(camControllerPathFastest);
             }
             else
                loadCamController = Resources.LoadAsync(camControllerPath);

             while (!loadCamController.isDone)
             {
                stageDescription = "Loading Camera Controller ...";
                yield return null;
             }

             stage = 5;

             ResourceRequest loadUI = Resources.LoadAsync(uiCameraPath);

             while (!loadUI.isDone)
             {
                stageDescription = "Loading UI ...";
                yield return null;
             }

             stage = 6;

             ResourceRequest loadUnistorm = Resources.LoadAsync(unistormPath);

             while (!loadUnistorm.isDone)
             {
                stageDescription = "Loading Sky Environment ...";
                yield return null;
             }

             stage = 7;
             stageDescription = "Instantiating Objects...";

             // All or none: if any of the four assets failed to load, nothing is instantiated and
             // the loader still finishes.
             if (loadPlane.isDone && loadPlane.asset != null && loadCamController.isDone && loadCamController.asset != null && loadUI.isDone && loadUI.asset != null && loadUnistorm.isDone && loadUnistorm.asset != null)
             {
                Instantiate(loadPlane.asset as GameObject);
                Instantiate(loadCamController.asset as GameObject);
                Instantiate(loadUI.asset as GameObject);
                Instantiate(loadUnistorm.asset as GameObject);

                // Runs after instantiation so that the freshly created camera and sky objects can
                // be found by name.
                UniStormFixer();
             }
          }

          stageDescription = string.Empty;
       }

       stage = 8;

       // CrossFadeColor tints the canvas renderer over 1 second, ignoring time scale and separate
       // from the colour alpha that Update keeps writing, so the UI fades out even though alpha
       // stays at 1.
       panel.CrossFadeColor(new Color(1, 1, 1, 0), 1, true, true);
       text.CrossFadeColor(new Color(1, 1, 1, 0), 1, true, true);
       loader.CrossFadeColor(new Color(1, 1, 1, 0), 1, true, true);

       // Lets the 1 second cross-fade finish before the object removes itself.
       yield return new WaitForSeconds(1);
       //UI

       Destroy(gameObject);
   }
   //Coroutine

   public void UniStormFixer() //UniStorm and other Instantiated Objects Referencing Issue Fix ...
   {
      // GameObject.Find returns null when no active object has that name, so the sky's
      // cameraObject is set only when the named object exists and carries the weather component.
      if (GameObject.Find("UniStormSystemEditor") && GameObject.Find("UniStormSystemEditor").GetComponent(typeof(UniStormWeatherSystem_C)) != null)
      {
         UniStormWeatherSystem_C uniStorm = GameObject.Find("UniStormSystemEditor").GetComponent(typeof(UniStormWeatherSystem_C)) as UniStormWeatherSystem_C;
         uniStorm.cameraObject = GameObject.Find("Main Camera");
      }
   }
} //Class
