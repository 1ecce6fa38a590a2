/*
 * Flies this object along a path through a middle point to the currency counter while it grows
 * from half scale, then spawns a coin effect with a sound and destroys itself.
 */
using UnityEngine;

public class RubyFly : MonoBehaviour
{

    public void StartFly(float time, float delta = -0.4f)
    {
        var counterPos = EffectsController.GetCurrencyCounterPosition();
        var midPos = CUtils.GetMiddlePoint(transform.position, counterPos, delta);

        var wayPoints = new Vector3[] { transform.position, midPos, counterPos };
        iTween.MoveTo(gameObject, iTween.Hash("easetype", "easeInSine", "path", wayPoints, "time", time));
        // OnMoveComplete hangs on the scale tween, which shares the move's time, so both end
        // together.
        iTween.ScaleFrom(gameObject, iTween.Hash("easetype", "easeInSine", "scale", gameObject.transform.localScale * 0.5f, "time", time
            , "oncomplete", "OnMoveComplete"));
    }

    void OnMoveComplete()
    {
        var effect = Instantiate(EffectsController.instance.coinAddEffect);
        effect.transform.position = transform.position;
        Sound.instance.Play(Sound.Others.Coin, 1f);
        Destroy(effect, 2f);
        Destroy(gameObject);
    }
}
