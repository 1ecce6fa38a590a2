/*
 * Shows CurrencyController's balance in a Text label and animates rises. Awake subscribes Refresh
 * to onBalanceChanged, Start writes the balance and OnDestroy unsubscribes. Unlike the brilliance
 * label, the starting value is parsed back from the label's own text, and counting begins without
 * a delay.
 */
using System.Collections;
using SCore;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class FieldCurrencyBallance : MonoBehaviour
{

    private Text textComponent;

    void Awake()
    {
        textComponent = GetComponent<Text>();
        CurrencyController.onBalanceChanged += Refresh;
    }

    void Start()
    {
        UpdateField();
    }

    private void UpdateField()
    {
        textComponent.text = CurrencyController.GetBalance().ToString();
    }

    public void Refresh()
    {
        // The number on screen is the start of the animation, so the text must hold a plain
        // integer here, as UpdateField and the coroutine write it.
        int currentBallance = int.Parse(textComponent.text);

        int targetBallance = CurrencyController.GetBalance();
        // Only increases on a shown label are animated: coroutines cannot start on an inactive
        // object. A lower or equal balance, or a hidden label, is written directly.
        if (targetBallance > currentBallance && gameObject.activeInHierarchy)
        {
            StartCoroutine(RefreshCoroutine(currentBallance, targetBallance));
        }
        else
        {
            UpdateField();
        }
    }

    IEnumerator RefreshCoroutine(int currentBallance, int targetBallance)
    {
        int difference = Mathf.Abs(targetBallance - currentBallance);
        int maxSteps = Mathf.FloorToInt(ConfigController.Instance.animationTime * ConfigController.Instance.animationStepsPerSecond);
        float stepTime = ConfigController.Instance.animationTime / maxSteps;
        // Example: a difference of 250 with maxSteps 60 gives a stepValue of 4 and 62 steps, which
        // reaches +248.
        int stepValue = Mathf.Max(1, Mathf.FloorToInt(difference / maxSteps));
        int steps = Mathf.FloorToInt(difference / stepValue);
        for (int i = 0; i < steps; i++)
        {
            currentBallance += stepValue;
            textComponent.text = currentBallance.ToString();
            yield return new WaitForSecondsRealtime(stepTime);
        }
        // Writes the exact balance to close the remainder left by the step rounding.
        UpdateField();
        StopAllCoroutines();
    }

    void OnDestroy()
    {
        CurrencyController.onBalanceChanged -= Refresh;
        StopAllCoroutines();
    }
}
