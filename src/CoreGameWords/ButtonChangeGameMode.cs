/*
 * Button that, after the base click handling, switches the game to the mode chosen in the
 * inspector by calling GameController.ChangeGameMode with changeToMode.
 */
using CoreGameWords;
using UnityEngine;

namespace CoreGameWords
{
    public class ButtonChangeGameMode : MyButton
    {
        public GameController.GAME_MODE changeToMode;
        
        public override void OnButtonClick()
        {
            base.OnButtonClick();

            GameController.ChangeGameMode(changeToMode);
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
