/*
 * Creates dialogs from prefabs looked up by type name and tracks them in a list, with current
 * being the one on screen. ShowDialog creates an instance through GetDialog, applies the show
 * option to whatever is current, and subscribes to the new dialog's close event. When the current
 * dialog closes, OnOneDialogClosed removes it and reshows the last remaining entry. If the list is
 * empty, it raises onAllDialogsClosed instead. Game time is paused while dialogs are open and
 * restored when all close. Awake must run before other scripts use instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EllaNex.Dialogs
{
    /// <summary>
    /// Keeps every opened dialog in a list. Earlier ones stay hidden behind the current one and
    /// come back in reverse order as dialogs close; a replaced one is closed and dropped.
    /// </summary>
    public class DialogController : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so it holds whichever controller woke most recently.
        /// </summary>
        public static DialogController instance;
        /// <summary>
        /// The dialog on screen, or null when none is showing.
        /// </summary>
        [HideInInspector] public Dialog current;

        public Dialog[] baseDialogs;

        /// <summary>
        /// Entries are kept in open order, and the last entry is the one reshown when current
        /// closes.
        /// </summary>
        [HideInInspector] public List<Dialog> dialogs = new List<Dialog>(); // Not a stack for easier control

        /// <summary>
        /// Raised on every show, including when a previous dialog comes back, so time is paused
        /// again.
        /// </summary>
        public Action onDialogsOpened;
        public Action onAllDialogsClosed;


        public void Awake()
        {
            instance = this;

            // Outside subscribers are chained onto these same delegates after the controller's own
            // time handlers.
            instance.onDialogsOpened += OnAnyDialogOpened;
            instance.onAllDialogsClosed += OnAllDialogsClosed;
        }

        void OnAnyDialogOpened()
        {
            // A time scale of 0 stops scaled time only; SmartHint counts unscaled time, so its
            // hints keep firing behind dialogs.
            Time.timeScale = 0f;
        }

        

        void OnAllDialogsClosed()
        {
            Time.timeScale = 1f;
        }

        public int GetDialogsCount()
        {
            return dialogs.Count;
        }

        /// <summary>
        /// Creates a new instance every call. An unknown type yields null.
        /// </summary>
        public Dialog ShowDialog(string type, DialogShow option = DialogShow.STACK, params object[] optionalParams)
        {

            Dialog dialog = GetDialog(type);

            return ShowDialog(dialog, option, optionalParams);

        }

        /// <summary>
        /// Uses the enum member's name as the type string.
        /// </summary>
        public Dialog ShowDialog(DialogType type, DialogShow option = DialogShow.STACK, params object[] optionalParams)
        {
            return ShowDialog(type.ToString(), option, optionalParams);
        }

        public void ShowYesNoDialog(string title, string message, Action onYes, Action onNo, DialogShow option = DialogShow.STACK)
        {
            // The cast gives null if the "YesNo" prefab is not a YesNoDialog, and then no
            // callbacks are set.
            YesNoDialog dialog = ShowDialog("YesNo", option) as YesNoDialog;
            if (dialog == null) return;

            dialog.onYesClick = onYes;
            dialog.onNoClick = onNo;
            // A null text keeps the prefab's own.
            if (title != null && dialog.title != null) dialog.title.text = title;
            if (message != null && dialog.message != null) dialog.message.text = message;
        }

        public Dialog ShowDialog(Dialog dialog, DialogShow option = DialogShow.STACK, params object[] optionalParams)
        {
            // A null dialog returns here before any event or analytics call.
            if (dialog == null) return null;

            if (current != null)
            {
                // DERIVE opens nothing while a dialog is current and destroys the new instance.
                // With nothing current, it falls through and shows the dialog as a normal new
                // entry.
                if (option == DialogShow.DERIVE)
                {
                    Destroy(dialog.gameObject);
                    return null;
                }
                else if (option == DialogShow.REPLACE_CURRENT)
                {
                    // The replaced dialog leaves the list and closes for good, so it does not come
                    // back when the new one closes.
                    current.onDialogClosed -= OnOneDialogClosed;
                    dialogs.Remove(current);
                    current.Close();
                } else if (option == DialogShow.STACK)
                {
                    // A stacked-over dialog stays in the list and stays subscribed, so it can be
                    // reshown later.
                    current.Hide();
                }

            }

            // SHOW_PREVIOUS reshows a dialog already in the list. Adding it again would duplicate
            // the entry and subscribe its close handler twice.
            if(option != DialogShow.SHOW_PREVIOUS)
            {
                dialog.onDialogOpened += OnOneDialogOpened;
                dialog.onDialogClosed += OnOneDialogClosed;

                dialogs.Add(dialog);
            }            
                     
            current = dialog;
            if (current != null)
            {
                current.Show(optionalParams);
            }

            if (onDialogsOpened != null)
            {
                onDialogsOpened();
            }
            // For example, showing a "YesNo" dialog sends "Dialog_Opened_YesNo".
            SCore.AnalyticsManager.DesignEvent("Dialog_Opened_" + dialog.dialogType, 1);
            return dialog;

        }

        /// <summary>
        /// Scans every prefab without stopping early, so if two share a type, the later one wins.
        /// The instance is parented under this controller at its position.
        /// </summary>
        public Dialog GetDialog(string type)
        {            
            Dialog baseDialog = null;
            for (int d = 0; d < baseDialogs.Length; d++)
            {
                if (baseDialogs[d].dialogType == type)
                {
                    baseDialog = baseDialogs[d];
                }
            }

            if (baseDialog != null)
            {                
                baseDialog.dialogType = type;
                return Instantiate(baseDialog, this.transform.position, this.transform.rotation, this.gameObject.transform);
            }
            // No prefab matched, so callers get null.
            Debug.LogError("Dialog Prefab not connected! " + type);
            
            return null;
        }

        /// <summary>
        /// Bringing back the previous dialog depends on the closed dialog raising onDialogClosed.
        /// </summary>
        public void CloseCurrentDialog()
        {
            if (current != null)
            {
                current.Close();

            }            
        }

        public Dialog GetCurrentDialog()
        {
            return current;
        }

        /// <summary>
        /// Destroys every listed object and resets the list and current directly. It then raises
        /// onAllDialogsClosed without a null check; Awake always subscribes a handler to it.
        /// </summary>
        public void CloseAllDialogs()
        {
            foreach (Dialog dialog in dialogs)
            {
                Destroy(dialog.gameObject);
            }
            dialogs = new List<Dialog>();
            current = null;

            onAllDialogsClosed();
        }

        /// <summary>
        /// Acts only when the named type is on top. Hidden dialogs of that type are left open.
        /// </summary>
        public void CloseDialog(string type)
        {
            if (current == null) return;
            if (current.dialogType == type)
            {
                current.Close();
            }
        }

        public bool IsDialogShowing()
        {
            return current != null;
        }

        public bool IsDialogShowing(string type)
        {
            if (current == null)
            {
                return false;
            }

            return (current.dialogType == type);
        }

        void OnOneDialogOpened(Dialog dialog)
        {

        }

        /// <summary>
        /// A close from a dialog that is not current is ignored, and its entry stays in the list.
        /// Example: with list [A, B] and A hidden, closing B leaves [A] and reshows A.
        /// </summary>
        void OnOneDialogClosed(Dialog dialog)
        {
            if (current == dialog)
            {
                // The last active dialog
                current = null;
                dialogs.Remove(dialog);

                if (dialogs.Count > 0)
                {
                    Dialog lastDialog = null;

                    // Destroyed Unity objects compare equal to null, so such entries are dropped
                    // from the end. The loop stops at a live dialog or an empty list.
                    while (lastDialog == null && dialogs.Count > 0)
                    {
                        lastDialog = dialogs[dialogs.Count - 1];

                        // Destroyed outside code
                        if (lastDialog == null)
                        {
                            dialogs.RemoveAt(dialogs.Count - 1);
                        }
                    }


                    if (lastDialog != null)
                    {
                        // Reuses the parameters the dialog kept from its first show. The reshown
                        // dialog becomes current again and raises onDialogsOpened.
                        ShowDialog(lastDialog, DialogShow.SHOW_PREVIOUS, lastDialog.bakedOptionalParams);
                    }
                } else
                {
                    if (onAllDialogsClosed != null)
                    {
                        onAllDialogsClosed();
                    }
                }
            }
        }
    }
}
