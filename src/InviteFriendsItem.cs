using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One friends tier row of the retention pack dialog.
/// </summary>
public class InviteFriendsItem : MonoBehaviour
{
    public Text friendsCount;
    public Text rewardAmount;
}
