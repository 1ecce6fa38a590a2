using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The dialog prefabs that every scene's DialogController holds in baseDialogs. Prefabs are assets:
    /// made once a run and kept across scenes.
    /// </summary>
    public static class DialogPrefabs
    {
        static Dialog[] all;

        public static Dialog[] All()
        {
            if (all == null)
            {
                all = OfferDialogs.Make().Concat(GameDialogs.Make()).ToArray();
            }
            return all;
        }

        /// <summary>
        /// A dialog prefab: the root with its dialog component, and the backdrop whose tap raises
        /// DialogOverlay.OnClick.
        /// </summary>
        public static T New<T>(string type) where T : Dialog
        {
            GameObject root = Engine.NewPrefab(type);
            DialogOverlay overlay = Build.Node<DialogOverlay>("Overlay", root);
            Build.Button(overlay.gameObject, "Overlay", overlay, "OnOverlayClick");
            T dialog = root.AddComponent<T>();
            dialog.dialogType = type;
            return dialog;
        }

        /// <summary>
        /// The close button most dialogs have.
        /// </summary>
        public static Button CloseButton(Dialog dialog)
        {
            return Build.Button(dialog.gameObject, "Close", dialog, "Close");
        }
    }
}
