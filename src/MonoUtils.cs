using UnityEngine;

/// <summary>
/// Scene-held references shared by the controllers.
/// </summary>
public class MonoUtils : MonoBehaviour
{
    public static MonoUtils instance;

    public GameObject levelButton;

    void Awake()
    {
        instance = this;
    }
}
