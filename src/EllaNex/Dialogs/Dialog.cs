using System;
using UnityEngine;
using UnityEngine.UI;

namespace EllaNex.Dialogs
{
    /// <summary>
    /// Base of every dialog. DialogController instantiates the prefab whose dialogType matches,
    /// shows it, hides it while another dialog is stacked over it, and shows it again when that
    /// one closes. Close destroys the dialog.
    /// </summary>
    public class Dialog : MonoBehaviour
    {
        public string dialogType;
        // False for dialogs that handle the back key themselves.
        public bool closeByBackButton = true;
        // Optional texts that ShowYesNoDialog fills.
        public Text title;
        public Text message;

        [HideInInspector] public object[] bakedOptionalParams;

        public Action<Dialog> onDialogOpened;
        public Action<Dialog> onDialogClosed;

        private bool isShowing;

        protected virtual void Start()
        {
        }

        public void Show(params object[] optionalParams)
        {
            // Kept so the dialog comes back with the same parameters when shown again.
            bakedOptionalParams = optionalParams;
            Show();
        }

        public virtual void Show()
        {
            isShowing = true;
            gameObject.SetActive(true);

            if (onDialogOpened != null)
            {
                onDialogOpened(this);
            }
        }

        public void Hide()
        {
            isShowing = false;
            gameObject.SetActive(false);
        }

        public virtual void Close()
        {
            isShowing = false;

            if (onDialogClosed != null)
            {
                onDialogClosed(this);
            }

            Destroy(gameObject);
        }

        public bool IsShowing()
        {
            return isShowing;
        }
    }
}
