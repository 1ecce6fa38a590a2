/*
 * Plays coin rewards as visuals. Static entry points start coroutines on the single instance,
 * which spawn flying coin objects one after another. Meanwhile the tagged balance counter's
 * animator is switched on for a computed span and switched off by a scheduled callback. Every
 * static member goes through instance, so one EffectsController must have run Awake first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectsController : MonoBehaviour
{
    public static EffectsController instance;

    public GameObject coinFlyEffect;
    public GameObject coinAddEffect;
    public GameObject addHugeRewardEffect;
    public float addHugeRewardTime;

    [Header("Effects")]
    public float coinsFlyTime = 1;
    public float coinSpawnDuration = 10;
    public int prizeCoinsDivider = 2;

    void Awake()
    {
        // The first object to wake becomes instance; later ones leave it unchanged.
        if (instance == null)
        {
            instance = this;
        }
    }

    public static void AddCoins(int count, Vector3 startPosition, float time = 0, float delta = -0.4f)
    {
        // A time of zero means the inspector default coinsFlyTime.
        if(time == 0)
        {
            time = instance.coinsFlyTime;
        }

        instance.StartCoroutine(instance.AddCoin(count, startPosition, time, delta));
    }

    public static void AddCoins(int count, Vector3[] startPositions, float time = 0, float delta = -0.4f)
    {
        if (time == 0)
        {
            time = instance.coinsFlyTime;
        }
        foreach (Vector3 startPosition in startPositions)
        {
            instance.StartCoroutine(instance.AddCoin(count, startPosition, time, delta));
        }
    }

    IEnumerator AddCoin(int count, Vector3 startPosition, float time, float delta)
    {
        // The counter stays highlighted for coinsFlyTime plus the spawn span. With coinsFlyTime 1,
        // time 1, coinSpawnDuration 10 and count 5, that is 1 + 0.1 × 5 = 1.5 seconds.
        ShowBalance(coinsFlyTime + time / coinSpawnDuration * count);
        for (int i = 0; i < count; i++)
        {
            GameObject coinGO = Instantiate(coinFlyEffect);
            coinGO.transform.position = startPosition;
            coinGO.GetComponent<RubyFly>().StartFly(time, delta);
            // Coins are spaced time / coinSpawnDuration apart in real time, so a zero time scale
            // does not stall them.
            yield return new WaitForSecondsRealtime(time / instance.coinSpawnDuration);
        }
    }

    public static Vector3 GetCurrencyCounterPosition()
    {
        // Falls back to the world point of the screen's top-left corner when no object tagged
        // RubyBalance exists.
        Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(0, Camera.main.pixelHeight, 0));
        GameObject currencyCounter = GameObject.FindGameObjectWithTag("RubyBalance");
        if (currencyCounter != null)
        {
            pos = currencyCounter.transform.position;
        }
        return pos;
    }

    public static void AddHugeReward()
    {
        instance.ShowBalance(2);
        GameObject effect = Instantiate(instance.addHugeRewardEffect);
        Destroy(effect, instance.addHugeRewardTime);
    }

    void ShowBalance(float time)
    {
        GameObject topItem = GameObject.FindGameObjectWithTag("RubyBalance");
        if (topItem == null)
        {
            return;
        }
        Animator anim = topItem.GetComponent<Animator>();
        if (anim != null)
        {
            anim.SetBool("enabled", true);
            Timer.Schedule(this, time, delegate
            {
                if (anim != null)
                {
                    anim.SetBool("enabled", false);
                }
            });
        }
    }
}
