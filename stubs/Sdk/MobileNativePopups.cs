// Stand-in for TheNextFlow native popups (a device dialog): the alert is printed to standard output
// and stays open until the host answers it with MobileNativePopups.Answer.
using System;

namespace TheNextFlow.UnityPlugins
{
    public static class MobileNativePopups
    {
        static Action onYes;
        static Action onNo;

        // Engine-only: whether an alert is open.
        public static bool pending { get; private set; }

        public static void OpenAlertDialog(string title, string message, string accept, string cancel, Action acceptAction, Action cancelAction)
        {
            Console.WriteLine("[Popup] " + title + ": " + message + " [" + accept + "/" + cancel + "]");
            onYes = acceptAction;
            onNo = cancelAction;
            pending = true;
        }

        // Engine-only: the host answers the open alert.
        public static void Answer(bool yes)
        {
            var action = yes ? onYes : onNo;
            pending = false;
            onYes = null;
            onNo = null;
            if (action != null)
            {
                action();
            }
        }
    }
}
