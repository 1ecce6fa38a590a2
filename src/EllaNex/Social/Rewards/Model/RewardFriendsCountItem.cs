using System;

namespace EllaNex.Social.Rewards.Model
{
    /// <summary>
    /// Coins paid once when the player has count in-app friends.
    /// </summary>
    [Serializable]
    public class RewardFriendsCountItem
    {
        public int count;
        public int reward;
    }
}
