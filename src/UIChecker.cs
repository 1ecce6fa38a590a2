/*
 * Turns enabledObject on through Check and off through Uncheck, for wiring to UI events; Start and
 * Update do nothing.
 */
using UnityEngine;

public class UIChecker : MonoBehaviour
{
    public GameObject enabledObject;

    void Start()
    {

    }

    void Update()
    {

    }

    public void Check()
    {
        enabledObject.SetActive(true);
    }
    public void Uncheck()
    {
        enabledObject.SetActive(false);
    }
}
