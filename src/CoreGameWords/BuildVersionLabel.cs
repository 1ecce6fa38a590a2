/*
 * Writes "build " followed by the application version into the required Text component at start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoreGameWords
{
    [RequireComponent( typeof( Text ) )]
    public class BuildVersionLabel : MonoBehaviour
    {
        private void Start()
        {
            GetComponent<Text>().text = "build " + Application.version;
        }
    }
}
