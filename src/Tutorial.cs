/*
 * Runs a step-by-step tutorial for one level, configured by TutorialConfig assets that list steps.
 * At start, when ConfigController's ab_tutorial is set, CheckStart picks the config for the
 * current level unless a tutorial at that level or later was already recorded. Each step can show
 * a background and text, lift named UI elements above it with a sorting canvas, show named
 * objects, lock panning or click mode and set a word mask. A step ends after its wait or when
 * TutorialAction receives its completeAction, which restores the board and loads the next step.
 * The tutorial hides while dialogs are open and returns when all close.
 */
using System.Collections;
using System.Collections.Generic;
using EllaNex.Saves;
using SCore;
using UnityEngine;
using UnityEngine.UI;
using CoreGameWords;
using EllaNex.Analytics.Controller.Managers;

/// <summary>
/// UI element found by name from a step's list; raycaster marks whether it also gets a
/// GraphicRaycaster so it takes input above the tutorial layer.
/// </summary>
[System.Serializable]
public class TutorialElement
{
    public string name;
    public GameObject go;
    public bool raycaster;
}

/// <summary>
/// Object found by name from a step's list, which the step only shows or hides.
/// </summary>
[System.Serializable]
public class TutorialObject
{
    public string name;
    public GameObject go;
}

[System.Serializable]
public class TutorialStep
{
    public bool background;
    public bool deactivatePan;
    public bool deactivateClickMode;
    public string textKey;
    /// <summary>
    /// Names matched against Tutorial.elements and Tutorial.objects; a name with no match is
    /// skipped.
    /// </summary>
    public string[] elements;
    public string[] objects;
    public string wordMask;
    /// <summary>
    /// Seconds before the step completes by itself; zero or less leaves it waiting for
    /// completeAction only.
    /// </summary>
    public float waitForSeconds;
    /// <summary>
    /// Compared with the string passed to TutorialAction.
    /// </summary>
    public string completeAction;
}

[CreateAssetMenu(fileName = "Tutorial", menuName = "Tutorial Config")]
public class TutorialConfig : ScriptableObject
{
    /// <summary>
    /// Current level number, the level index plus one, at which this config starts.
    /// </summary>
    public int level;
    public TutorialStep[] steps;
}

public class Tutorial : MonoBehaviourSingleton<Tutorial>
{
    public GameObject background;
    public Text text;
    public TutorialElement[] elements;
    public TutorialObject[] objects;
    public TutorialConfig[] configs;

    private TutorialStep[] steps;
    private TutorialStep currentStep = null;
    /// <summary>
    /// Index into steps, advanced only by CompleteStep.
    /// </summary>
    private int currentStepID = 0;
    private void Start()
    {
        if (ConfigController.Instance.ab_tutorial) CheckStart();
    }

    private void ShowTutorial()
    {
        // Hiding stopped the step's wait, so a hidden tutorial starts it again.
        bool wasHidden = !gameObject.activeSelf;
        gameObject.SetActive(true);
        StepObjectsVisibility(true);
        if (wasHidden && currentStep.waitForSeconds > 0)
            StartCoroutine(WaitAndCompleteStep(currentStep.waitForSeconds));
    }
    private void HideTutorial()
    {
        gameObject.SetActive(false);
        StepObjectsVisibility(false);
    }
    /// <summary>
    /// Reached only while a step is current: the dialog handlers that call it are attached in
    /// SetUpTutorial and removed when the last step completes.
    /// </summary>
    private void StepObjectsVisibility(bool value)
    {
        foreach (var name in currentStep.elements)
        {
            TutorialElement element = System.Array.Find(elements, s => s.name == name);
            if (element != null) SetElemActive(element, value);
        }

        foreach (var name in currentStep.objects)
        {
            TutorialObject tutorialObject = System.Array.Find(objects, s => s.name == name);
            if (tutorialObject != null) tutorialObject.go.SetActive(value);
        }
    }

    
    private void CheckStart()
    {
        int currLvl = LevelManager.GetNumCurrenLevel(Prefs.currentWorld, Prefs.currentSubWorld, Prefs.currentLevel) + 1;
        // TutorialLvl keeps the level of the last tutorial started, so after level 3's tutorial,
        // reaching level 3 again finds 3 >= 3 and stops.
        if (SaveStorageManager.GetInt("TutorialLvl") >= currLvl) return;

        // Only the first config with a matching level is used.
        foreach (var cnf in configs)
        {
            if (currLvl == cnf.level)
            {
                SetUpTutorial(cnf);
                break;
            }
        }
    }

    private void SetUpTutorial(TutorialConfig config)
    {
        DialogController.instance.onDialogsOpened += HideTutorial;
        DialogController.instance.onAllDialogsClosed += ShowTutorial;
        // Recorded as soon as setup begins, so leaving mid-tutorial does not replay it.
        SaveStorageManager.SetInt("TutorialLvl", config.level);
        steps = config.steps;
        currentStep = steps[0];
        LoadStep(currentStep);
    }

    void LoadStep(TutorialStep step)
    {
        // A step with a null elements array is not loaded at all, so its background, text and wait
        // are not applied.
        if (step.elements != null)
        {
            background.SetActive(step.background);
            StepObjectsVisibility(true);
            
            if (step.deactivatePan)
                LineDrawer.panEnabled = false;
            if (step.deactivateClickMode)
                LineDrawer.clickModeEnabled = false;
            
            if (!string.IsNullOrEmpty(step.textKey))
            {
                text.gameObject.SetActive(true);
                text.text = LanguageManager.Get(step.textKey);
            }
            else text.text = string.Empty;

            if (!string.IsNullOrEmpty(step.wordMask))
                WordRegion.instance.wordMask = step.wordMask;
            // A wait over zero completes the step by itself; a matching TutorialAction can still
            // end it sooner.
            if (step.waitForSeconds > 0)
                StartCoroutine(WaitAndCompleteStep(step.waitForSeconds));
        }
    }

    public IEnumerator WaitAndCompleteStep(float time)
    {
        yield return new WaitForSeconds(time);
        CompleteStep();
    }

    

    /// <summary>
    /// Lifts an element above the tutorial background by giving its object a Canvas that overrides
    /// sorting on the "Tutorial" layer at order 1, plus a GraphicRaycaster when raycaster is set;
    /// turning off disables the raycaster and the sorting override but keeps both components.
    /// </summary>
    private void SetElemActive(TutorialElement element, bool value)
    {
        Canvas canvas = element.go.GetComponent<Canvas>();
        GraphicRaycaster graphicRaycaster = element.go.GetComponent<GraphicRaycaster>();

        if (value)
        {
            if (canvas == null) canvas = element.go.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingLayerName = "Tutorial";
            canvas.sortingOrder = 1;
            if (element.raycaster)
            {
                if (graphicRaycaster == null)
                {
                    element.go.AddComponent<GraphicRaycaster>();
                }
                else
                {
                    graphicRaycaster.enabled = true;
                }
            }
        }
        else
        {
            if (element.raycaster && graphicRaycaster != null) graphicRaycaster.enabled = false;
            if (canvas != null) canvas.overrideSorting = false;
        }
    }
    /// <summary>
    /// Undoes everything a step can change (background, text, pan, click mode, word mask, element
    /// sorting) before moving on, so each step starts from the default state.
    /// </summary>
    private void CompleteStep()
    {
        background.SetActive(false);
        text.gameObject.SetActive(false);
        LineDrawer.panEnabled = true;
        LineDrawer.clickModeEnabled = true;
        WordRegion.instance.wordMask = string.Empty;

        StepObjectsVisibility(false);
        currentStepID++;

        // After the last step, e.g. index 3 with 3 steps, currentStep is cleared so TutorialAction
        // ignores later calls.
        if (currentStepID >= steps.Length)
        {
            currentStep = null;
            TutorialComplete();
        }
        else
        {
            currentStep = steps[currentStepID];
            LoadStep(currentStep);
        }
    }

    /// <summary>
    /// Destroys the GraphicRaycaster and Canvas on every element's object and detaches the dialog
    /// handlers, so dialogs no longer hide or show the tutorial.
    /// </summary>
    private void TutorialComplete()
    {
        foreach (var elem in elements)
        {
            Destroy(elem.go.GetComponent<GraphicRaycaster>());
            Destroy(elem.go.GetComponent<Canvas>());
        }
        DialogController.instance.onDialogsOpened -= HideTutorial;
        DialogController.instance.onAllDialogsClosed -= ShowTutorial;
    }
   
    /// <summary>
    /// Game code reports actions here; only a match with the current step's completeAction advances
    /// the tutorial.
    /// </summary>
    public void TutorialAction(string action)
    {
        if (currentStep == null) return;
        if (action == currentStep.completeAction)
        {
            // The step's wait, if running, must not complete the next step too.
            StopAllCoroutines();
            CompleteStep();
        }
    }
}
