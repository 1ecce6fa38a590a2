/*
 * Runs a repeating mining cycle on a scene object. Each cycle starts a coin-fly effect and a
 * countdown of mineSeconds; when the countdown ends, it credits mineCoins and starts the next
 * cycle.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsMiner : MonoBehaviour
{
    public Transform startCoinPosition;
    public Text mainHint;
    public Text timerHint;
    public int mineSeconds = 3;
    public int animationSeconds = 1;
    public int mineCoins = 1;

    float timer;

    // Start is called before the first frame update
    void Start()
    {
        mainHint.text = SCore.LanguageManager.Get("MinerHint", mineCoins.ToString(), mineSeconds.ToString());

        StartMining();
    }

    // Update is called once per frame
    void Update()
    {
        if (timer > 0)
        {
            // Unscaled time keeps the countdown running while the time scale is zero. The hint
            // shows the ceiling, so 2.3 seconds left reads 3.
            timer -= Time.unscaledDeltaTime;
            timerHint.text = Mathf.CeilToInt(timer).ToString();
            if (timer <= 0)
            {
                GetMiningPrize();
                StartMining();
            }
        }
    }

    void StartMining()
    {
        timer = mineSeconds;
        EffectsController.AddCoins(mineCoins, startCoinPosition.position, animationSeconds, 0f);
    }

    void GetMiningPrize()
    {
        CurrencyController.CreditBalance(mineCoins, CurrencyController.REASON.reward, "mining");
    }
}
