using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class GameDialogs
    {
        public static List<Dialog> Make()
        {
            List<Dialog> dialogs = new List<Dialog>();
            return dialogs;
        }
    }
}
