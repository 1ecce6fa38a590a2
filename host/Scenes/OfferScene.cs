using UnityEngine;

namespace Host
{
    public static class OfferScene
    {
        public static void Build()
        {
            Scenes.Basics();
        }
    }
}
