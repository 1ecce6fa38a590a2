using UnityEngine;

namespace Host
{
    public static class ChallengeScene
    {
        public static void Build()
        {
            Scenes.Basics();
        }
    }
}
