/*
 * Turns JSON response text into the Facebook model types with Unity's JsonUtility, one static
 * method per type; each call parses the given string and returns a new object.
 */
using EllaNex.FacebookSocial.Model;
using UnityEngine;

namespace EllaNex.FacebookSocial.Controller
{
    public static class FBParse
    {
        public static User User(string userStr)
        {
            return JsonUtility.FromJson<User>(userStr);
        }

        /// <summary>
        /// Parses the whole text as UserScores but returns only its Score value.
        /// </summary>
        public static int MeScore(string meStr)
        {
            return JsonUtility.FromJson<UserScores>(meStr).Score;
        }

        public static TopUser TopUser(string topUser)
        {
            return JsonUtility.FromJson<TopUser>(topUser);
        }

        public static TopUsers TopUsers(string topUsers)
        {
            return JsonUtility.FromJson<TopUsers>(topUsers);
        }

        public static InvitableFriends InvitableFriends(string invitableFriends)
        {
            return JsonUtility.FromJson<InvitableFriends>(invitableFriends);
        }
    }
}
