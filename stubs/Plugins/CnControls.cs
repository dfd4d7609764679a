// Stand-in for the CnControls on-screen input asset (no registry serves it): a touched button is
// down in the frame after the touch.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, int> downFrames = new Dictionary<string, int>();

        public static bool GetButtonDown(string buttonName)
        {
            return downFrames.TryGetValue(buttonName, out int frame) && frame == Time.frameCount;
        }

        internal static void Press(string buttonName) { downFrames[buttonName] = Time.frameCount + 1; }
    }

    /// <summary>An on-screen button that feeds CnInputManager under its ButtonName.</summary>
    public class SimpleButton : MonoBehaviour
    {
        public string ButtonName = "Jump";

        /// <summary>Called by the host when a finger touches the button.</summary>
        public void OnPointerDown() { CnInputManager.Press(ButtonName); }
    }
}
