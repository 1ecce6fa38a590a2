using UnityEngine;
using UnityEngine.UI;

namespace SCore.Utils
{
    /// <summary>
    /// A slot machine reel: a digit strip in a RawImage whose uvRect is scrolled by speed per
    /// second (SlotMachineDialog spins it and stops it on a digit).
    /// </summary>
    public class RawImageEndlessStrip : MonoBehaviour
    {
        public RawImage image;
        public float speed;
    }
}
