/*
 * Base class for button scripts: Start hooks OnButtonClick to the Button on the same object, and
 * subclasses override OnButtonClick.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EllaNex.UI
{
    public class ButtonClickListener : MonoBehaviour
    {
        protected Button button;

        /// <summary>
        /// A subclass that overrides Start must call base.Start, or no listener is attached.
        /// </summary>
        protected virtual void Start()
        {
            button = GetComponent<Button>();

            if (button != null)
            {
                button.onClick.AddListener(OnButtonClick);
            }
        }

        public virtual void OnButtonClick()
        {

        }
    }

}
