using UnityEngine;

namespace EllaNex.Social.Rewards.View
{
    /// <summary>
    /// A friends-count reward row of the invite dialog.
    /// </summary>
    public class RewardFriendsCountView : MonoBehaviour
    {
    }
}
