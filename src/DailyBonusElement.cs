/*
 * Shows one day of a daily bonus strip. SetUp stores the reward and state, writes "DAY n" and the
 * amount, then picks the background, check mark and label colour from the state.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreGameWords;

public class DailyBonusElement : MonoBehaviour
{
    public Text TextValue;
    public Text TextDescription;

    /// <summary>
    /// Written only by SetUp, so it is hidden in the inspector.
    /// </summary>
    [HideInInspector]
    public ElementState state;

    [SerializeField]
    private GameObject checkedImage;
    [SerializeField]
    private Image bg;
    [SerializeField]
    private Sprite clearBG, activeBG;

    int reward;

    public enum ElementState
    {
        Checked,
        Unchecked,
        Current,
        Locked
    }

    public void SetUp(ElementState state, int day, int reward)
    {
        this.reward = reward;
        this.state = state;

        TextDescription.text = "DAY " + day;
        TextValue.text = reward.ToString();
        // SetUp only ever turns the check mark on and the label yellow, so an element set up again
        // keeps these from an earlier state.
        switch (state)
        {
            case ElementState.Checked:
                bg.sprite = activeBG;
                checkedImage.SetActive(true);
                break;
            case ElementState.Unchecked:
                bg.sprite = activeBG;
                break;
            case ElementState.Current:
                bg.sprite = activeBG;
                TextDescription.color = Color.yellow;
                // Replaces the "DAY n" text written above.
                TextDescription.text = "TODAY";
                break;
            case ElementState.Locked:
                // Locked is the only state that uses the clear background.
                bg.sprite = clearBG;
                break;
            default:
                break;
        }
    }
}
