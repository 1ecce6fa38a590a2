/*
 * On each Escape press (the Android back button in Unity), picks one back action by priority.
 * First it closes the top dialog, if that dialog allows it. Otherwise it quits on the main scene.
 * Otherwise it uses the active scene's name to look up the inspector lists and either loads a
 * mapped scene, goes back, opens a pause dialog or clears click mode.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Inspector entry that maps a scene name to the scene that the back button should load from it.
/// </summary>
[Serializable]
public class SceneToMove {
    public string scene;
    public string sceneToMove;
}

public class AndroidBackButtonController : MonoBehaviour {
    public string mainSceneName = string.Empty;

    public string[] scenesWithBack;
    public string[] scenesWithPause;
    public string[] scenesWithClickMode;
    public SceneToMove[] specialScenes;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
    void Update () {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // While any dialog is open, the back press only affects dialogs: if the top one is not
            // closable by back, the press does nothing.
            if (DialogController.instance.GetDialogsCount() > 0)
            {
                if (DialogController.instance.GetCurrentDialog().closeByBackButton)
                {
                    DialogController.instance.CloseCurrentDialog();
                }
            }
            else
            {
                string activeSceneName = SceneManager.GetActiveScene().name;
                    if (activeSceneName == mainSceneName)
                    {
                        Application.Quit();
                    }
                    else
                    {
                        // find scene inside special scenes list and move to this scene
                        SceneToMove scene = Array.Find(specialScenes, s => s.scene == activeSceneName);
                        if (scene != null)
                        {
                            CUtils.LoadScene(scene.sceneToMove, true);
                        }

                        // if found scene inside scenes with back
                        if (Array.IndexOf(scenesWithBack, activeSceneName) >= 0)
                        {
                            CUtils.LoadPreviousScene(true);
                        }
                        else // same for pause and click mode
                        if(Array.IndexOf(scenesWithPause, activeSceneName) >= 0)
                        {
                            DialogController.instance.ShowDialog(DialogType.Pause, DialogShow.STACK);
                        }
                        else if (Array.IndexOf(scenesWithClickMode, activeSceneName) >= 0)
                        {
                            // In click-mode scenes, the first back press clears the current click
                            // selection and a later press, with click mode off, opens the pause
                            // dialog.
                            if(LineDrawer.instance.clickMode)
                            {
                                LineDrawer.instance.OnClearClick();
                            }
                            else
                            {
                                DialogController.instance.ShowDialog(DialogType.Pause, DialogShow.STACK);
                            }
                        }
                    }
            }
        }
    }

}
