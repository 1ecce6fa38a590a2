/*
 * Rating prompt with a 24-hour cooldown kept in save storage. Apply opens the game rating through
 * CUtils and closes. Later stores the current time under the cooldown key and closes. IsAvailable
 * is a static check that callers can run before showing the dialog.
 */
using System;
using EllaNex.Saves;
using UnityEngine;
using UnityEngine.UI;

public class RateDialog : Dialog
{
    #region FIELDS

    [SerializeField]
    Text rateText;
    [SerializeField]
    Button apply;
    [SerializeField]
    Button later;
    [SerializeField]
    Button deny;

    const string LAST_DATE_KEY = "Rate_Cooldown";
    const int COOLDOWN_HOURS = 24;

    #endregion

    #region PROPERTIES


    #endregion

    #region UNITY_CALLBACKS

    protected override void Start()
    {
        base.Start();
        apply.onClick.AddListener(OnApllyButtonClick);
        later.onClick.AddListener(OnLaterButtonClick);
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            this.Close();
            DialogController.instance.ShowDialog(DialogType.CheckConnection, DialogShow.STACK);
            return;
        }
    }

    #endregion

    #region METHODS


    /// <summary>
    /// Removes the listeners that Start added before the base Close runs.
    /// </summary>
    public override void Close()
    {
        apply.onClick.RemoveAllListeners();
        later.onClick.RemoveAllListeners();
        base.Close();
    }


    /// <summary>
    /// Returns false only when a stored time parses and is under COOLDOWN_HOURS old: stored at
    /// 10:00 and checked at 20:00 gives 10 hours, so false. A missing or unparseable value gives
    /// true.
    /// </summary>
    public static bool IsAvailable()
    {
        if (SaveStorageManager.HasKey(LAST_DATE_KEY))
        {
            DateTime result;
            if (DateTime.TryParse(SaveStorageManager.GetString(LAST_DATE_KEY), out result))
            {
                if ((DateTime.Now - result).TotalHours < COOLDOWN_HOURS)
                {
                    return false;
                }
                return true;
            }
            return true;

        }
        return true;
    }

    void OnApllyButtonClick()
    {
        // Applying stores no timestamp, so it has no effect on IsAvailable.
        CUtils.RateGame();
        Sound.instance.PlayButton(Sound.Button.Default);
        Close();
    }

    void OnLaterButtonClick()
    {
        // Written with DateTime.ToString, which IsAvailable reads back with DateTime.TryParse.
        SaveStorageManager.SetString(LAST_DATE_KEY, DateTime.Now.ToString());
        Sound.instance.PlayButton(Sound.Button.Default);
        Close();
    }

    #endregion
}
