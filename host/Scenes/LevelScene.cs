using UnityEngine;

namespace Host
{
    public static class LevelScene
    {
        public static void Build()
        {
            Scenes.Basics();
        }
    }
}
