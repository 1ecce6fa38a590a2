/*
 * Fires hintActions after the player has gone idle for a while, then again at shorter and shorter
 * intervals. Any touch or held mouse button resets the timer and the interval to delayStart.
 */
using UnityEngine;
using UnityEngine.Events;

public class SmartHint : MonoBehaviour {
    public UnityEvent hintActions;
    float timer = 0;
    float timeHint;
    public float delayStart = 10;
    public float delayMin = 2;
    public float delaySecondChange = 5;

    private void Start() {
        DropHintTime();
    }

    void Update() {

        if (Input.touchCount > 0 || Input.GetMouseButton(0)) {
            DropHintTime();
        }

        // Unscaled time keeps hints running while dialogs set the time scale to 0.
        timer += Time.unscaledDeltaTime;

        if(timer > timeHint) {
            hintActions.Invoke();
            timer = 0;
            // With the defaults, the intervals go 10, 5, 2, 2 and so on, never dropping below
            // delayMin.
            timeHint = Mathf.Max(delayMin, timeHint - delaySecondChange);
        }
    }

    void DropHintTime() {
        timer = 0;
        timeHint = delayStart;
    }
}
