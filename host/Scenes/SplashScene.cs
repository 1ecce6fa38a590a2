using UnityEngine;

namespace Host
{
    public static class SplashScene
    {
        public static void Build()
        {
            Scenes.Basics();
        }
    }
}
