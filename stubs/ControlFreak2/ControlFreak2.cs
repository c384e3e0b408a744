// Stand-in for the ControlFreak2 touch-input asset, which is not here: keys answer from the set
// that the host holds down, and a touch button keeps its toggle.
using System.Collections.Generic;
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        /// <summary>
        /// The keys that the host holds down.
        /// </summary>
        public static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => heldKeys.Contains(key);
    }

    public class TouchButton : MonoBehaviour
    {
        public bool toggledCur;
    }
}
