/*
 * Keeps a Text label in step with BrilianceController's brilliance balance. Awake caches the
 * localized title, subscribes Refresh to onBalanceChanged and writes the current value, and
 * OnDestroy unsubscribes. When the balance rises on a visible label, Refresh counts up in steps
 * after a two-second real-time pause. Otherwise it writes the new value at once. currentBallance
 * is the number on screen, and targetBallance is the latest value read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SCore;

[RequireComponent(typeof(Text))]
public class FieldBrilianceLevel : MonoBehaviour
{

    private Text textComponent;

    private string brillianceLocalBaked;

    private int currentBallance;
    private int targetBallance;

    public bool showTitle = true;

    void Awake()
    {
        textComponent = GetComponent<Text>();
        BrilianceController.onBalanceChanged += Refresh;

        brillianceLocalBaked = SCore.LanguageManager.Get("BrilianceTitle");

        UpdateCurrentBalance();
        UpdateField();
    }

    void Start()
    {

    }
    void Update()
    {

    }

    private void UpdateCurrentBalance()
    {
        currentBallance = BrilianceController.GetBrilliance();
    }

    private void UpdateField()
    {
        textComponent.text = string.Empty;
        if (showTitle)
        {
            textComponent.text += brillianceLocalBaked;

        }
        // A char plus a string concatenates, so the label reads "title 120", or " 120" with a
        // leading space when the title is hidden.
        textComponent.text += ' ' + currentBallance.ToString();
    }

    public void Refresh()
    {
        targetBallance = BrilianceController.GetBrilliance();
        // Only increases count up, and only on a shown label: coroutines cannot start on an
        // inactive object. Drops, unchanged values and hidden labels are written at once.
        if (targetBallance > currentBallance && gameObject.activeInHierarchy)
        {
            StartCoroutine(RefreshCoroutine());
        }
        else
        {
            UpdateCurrentBalance();
            UpdateField();
        }
    }

    IEnumerator RefreshCoroutine()
    {
        // Real-time waits ignore Time.timeScale, so the count still runs while the game is paused.
        yield return new WaitForSecondsRealtime(2f);
        int difference = Mathf.Abs(targetBallance - currentBallance);
        // Example: animationTime 1 and 30 steps per second give maxSteps 30 and stepTime 1/30 s. A
        // difference of 95 divides as integers into a stepValue of 3 and 31 steps, so the count
        // stops at +93.
        int maxSteps = Mathf.FloorToInt(ConfigController.Instance.animationTime * ConfigController.Instance.animationStepsPerSecond);
        float stepTime = ConfigController.Instance.animationTime / maxSteps;
        // The minimum of 1 handles small changes: a difference of 10 with maxSteps 30 counts by 1
        // for 10 steps.
        int stepValue = Mathf.Max(1, Mathf.FloorToInt(difference / maxSteps));
        int steps = Mathf.FloorToInt(difference / stepValue);
        for (int i = 0; i < steps; i++)
        {
            currentBallance += stepValue;
            UpdateField();
            yield return new WaitForSecondsRealtime(stepTime);
        }
        // Re-reading the controller snaps to the exact balance, covering the leftover from integer
        // division and any change made during the count.
        UpdateCurrentBalance();
        UpdateField();
        // This also stops other count-ups started by overlapping Refresh calls.
        StopAllCoroutines();
    }

    void OnDestroy()
    {
        // Unsubscribing keeps the static event from calling a destroyed label.
        BrilianceController.onBalanceChanged -= Refresh;
        StopAllCoroutines();
    }
}
