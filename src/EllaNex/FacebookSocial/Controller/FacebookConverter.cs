/*
 * Maps a TopUser into the shared SocialUser type and repeats the JSON parsing helpers, each
 * deserializing a response string with Unity's JsonUtility.
 */
using EllaNex.FacebookSocial.Model;
using SCore;
using UnityEngine;

namespace EllaNex.FacebookSocial.Controller
{
    public static class FacebookConverter
    {
        /// <summary>
        /// Copies id and name directly and flattens the nested picture.data.url into pictureUrl, so
        /// topUser, its picture and picture.data must all be non-null.
        /// </summary>
        public static SocialUser ToFacebookUser(TopUser topUser)
        {
            return new SocialUser
            {
                id = topUser.id,
                name = topUser.name,
                pictureUrl = topUser.picture.data.url,
            };
        }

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
