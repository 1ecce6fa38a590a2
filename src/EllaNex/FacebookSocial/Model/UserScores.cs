/*
 * Serializable holder for one integer Score, the type of TopUser.scores.
 */
using System;

namespace EllaNex.FacebookSocial.Model
{
    [Serializable]
    public class UserScores
    {
        public int Score;
    }
}
