/*
 * Writes the social login reward, prefixed with "+", to this object's text once at Start; it does
 * not refresh later.
 */
using EllaNex.Social.Rewards.Controller;
using SCore;
using UnityEngine;
using UnityEngine.UI;

public class FieldFBLoginBonus : MonoBehaviour
{
    void Start()
    {
        UpdateBalance();
    }

    private void UpdateBalance()
    {
        gameObject.SetText("+" + SocialRewardsManager.Instance.loginReward);
    }

    private void OnBalanceChanged()
    {
        UpdateBalance();
    }

    void OnDestroy()
    {

    }
}
