using System;

namespace EllaNex.Social.Rewards.Model
{
    /// <summary>
    /// Coins paid once for the first share of the share item with this id.
    /// </summary>
    [Serializable]
    public class RewardSharingItem
    {
        public string id;
        public int reward;
    }
}
