/*
 * Button that asks the shared DialogController to open a dialog by its type name with the chosen
 * show option on every click. The base Start attaches the click listener.
 */
using EllaNex.UI;
using UnityEngine;

namespace EllaNex.Dialogs
{
    public class ButtonOpenDialog : ButtonClickListener
    {
        public string dialogType;
        public DialogShow dialogShow;

        protected override void Start()
        {            
            base.Start();
        }


        public override void OnButtonClick()
        {
            base.OnButtonClick();

            DialogController.instance.ShowDialog(dialogType, dialogShow);
        }
    }

}
