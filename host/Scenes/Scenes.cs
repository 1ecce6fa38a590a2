using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// The scene table: the build indices the game loads, each built in code as its scene file would be.
    /// </summary>
    public static class Scenes
    {
        public static void Register()
        {
            SceneManager.RegisterScene(0, "Splash", SplashScene.Build);
            SceneManager.RegisterScene(1, "Menu", MenuScene.Build);
            SceneManager.RegisterScene(2, "WorldMap", MapScene.Build);
            SceneManager.RegisterScene(3, "SpecialOffer", OfferScene.Build);
            SceneManager.RegisterScene(4, "Main", LevelScene.Build);
            SceneManager.RegisterScene(5, "DailyChallenge", ChallengeScene.Build);
        }

        /// <summary>
        /// What every scene holds: the camera, the canvas with its dialog controller, the back key and
        /// the toast. Returns the canvas.
        /// </summary>
        public static GameObject Basics()
        {
            Build.Node<Camera>("Main Camera").gameObject.tag = "MainCamera";
            GameObject canvas = Build.Node("Canvas");
            canvas.AddComponent<Canvas>();

            AndroidBackButtonController back = Build.Node<AndroidBackButtonController>("BackButton");
            back.mainSceneName = "Menu";
            back.scenesWithBack = new[] { "WorldMap", "DailyChallenge" };
            back.scenesWithPause = new string[0];
            back.scenesWithClickMode = new[] { "Main" };
            back.specialScenes = new[] { new SceneToMove { scene = "SpecialOffer", sceneToMove = "Menu" } };

            Toast toast = Build.Node<Toast>("Toast", canvas);
            toast.messageText = Build.Label(toast.gameObject, "Message");
            toast.messageText.gameObject.SetActive(false);

            DialogController dialogs = Build.Node<DialogController>("Dialogs", canvas);
            dialogs.baseDialogs = DialogPrefabs.All();
            return canvas;
        }
    }
}
