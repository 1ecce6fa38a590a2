using UnityEngine;

namespace Host
{
    public static class MenuScene
    {
        public static void Build()
        {
            Scenes.Basics();
        }
    }
}
