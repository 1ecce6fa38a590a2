/*
 * Retention-pack button that shows only while the saved retentionPackIsActive flag is set, counts
 * down to a saved end time and then turns into a claim button. Start applies the flag and
 * subscribes to RetentionPackDialog: the enable event marks the prize active and rechecks
 * visibility, the disable event returns to the countdown. FixedUpdate refreshes the counter until
 * the end time passes, then switches to the prize state. While the prize is active a click opens
 * the RetentionChest dialog on the stack; before that clicks do nothing.
 */
using System;
using EllaNex.Analytics.Controller.Managers;
using SCore;
using SCore.Callback;
using UnityEngine;
using UnityEngine.UI;

namespace CoreGameWords
{
    public class ButtonOpenRetentionPack : ButtonOpenDialog
    {
        public Text counter;
        public Text bonusText;
        private DateTime starterRemaningDate;
        private static DateTime countdown;
        public GameObject HintEffect;

        private bool prizeIsActive = false;
        private void Awake()
        {
        }

        protected override void Start()
        {
            base.Start();

            SetActive();

            RetentionPackDialog.OnRetentionPackEnable += SetPrizeActive;
            RetentionPackDialog.OnRetentionPackEnable += SetActive;
            RetentionPackDialog.OnRetentionPackDisable += SetPrizeDisactive;
        }

        void SetActive()
        {
            if (CPlayerPrefs.GetBool("retentionPackIsActive", false))
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        
        private void FixedUpdate()
        {
            if (counter != null && gameObject.activeSelf && !prizeIsActive)
            {
                // The end time is read and parsed on every fixed step; DateTime.Parse throws if no
                // readable date was saved, so the date has to be stored before the button is shown
                // with a counter.
                string s = CPlayerPrefs.GetString("retentionPackRemainingDate");
                DateTime dt = DateTime.Parse(s);
                TimeSpan Remaningtime = dt - DateTime.Now;
                if (DateTime.Now > dt)
                {
                    SetPrizeActive();
                    return;
                }

                // Days are folded into the hour field so long countdowns still read right: 1 day,
                // 3 h, 5 min, 9 s shows as 27:05:09.
                counter.text = $"{Remaningtime.Days * 24 + Remaningtime.Hours:D2}:{Remaningtime.Minutes:D2}:{Remaningtime.Seconds:D2}";
            }
        }

        public override void OnButtonClick()
        {
            // The base click is not called, so this plays the default button sound itself, and
            // only once the prize is active.
            if (prizeIsActive)
            {
                Sound.instance.PlayButton(Sound.Button.Default);
                DialogController.instance.ShowDialog(DialogType.RetentionChest, DialogShow.STACK);
            }
        }
        
        private void SetPrizeActive()
        {
            this.prizeIsActive = true;
            if (counter != null)
                counter.gameObject.SetActive(false);
            if (bonusText != null)
                bonusText.gameObject.SetActive(true);
            if (HintEffect != null)
                HintEffect.SetActive(true);
        }
        
        private void SetPrizeDisactive()
        {
            this.prizeIsActive = false;
            if (counter != null)
                counter.gameObject.SetActive(true);
            if (bonusText != null)
                bonusText.gameObject.SetActive(false);
            if (HintEffect != null)
                HintEffect.SetActive(false);
        }

        /// <summary>
        /// The events are static, so removing the handlers keeps a destroyed button from being
        /// called later.
        /// </summary>
        private void OnDestroy()
        {
            RetentionPackDialog.OnRetentionPackEnable -= SetPrizeActive;
            RetentionPackDialog.OnRetentionPackEnable -= SetActive;
            RetentionPackDialog.OnRetentionPackDisable -= SetPrizeDisactive;
        }
    }
}
