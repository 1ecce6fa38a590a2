using System;

/// <summary>
/// A friends-invited tier of the retention pack: reaching count friends adds reward coins.
/// </summary>
[Serializable]
public class FriendsReward
{
    public int count;
    public int reward;
}
