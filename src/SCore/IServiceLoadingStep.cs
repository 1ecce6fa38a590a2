using UnityEngine;

namespace SCore
{
    /// <summary>
    /// Marks a service object as one step of the Splash loading chain. The scene wires each
    /// service's init event to the next step; the last one calls GameLoader.CompleteLoading.
    /// </summary>
    public class IServiceLoadingStep : MonoBehaviour
    {
    }
}
