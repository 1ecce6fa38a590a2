using UnityEngine;

/// <summary>
/// Base of the scene controllers (home, chapter map, level screen).
/// </summary>
public class BaseController : MonoBehaviour
{
    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }
}
