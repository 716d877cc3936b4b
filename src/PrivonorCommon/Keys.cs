using System;
using UnityEngine;

namespace DORVIREX.PrivonorCommon
{
    public static class Keys
    {
        /// <summary>
        /// The key that the text names, in any letter case; the fallback for null, empty or
        /// unknown text.
        /// </summary>
        public static KeyCode Parse(string text, KeyCode fallback)
        {
            foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
                if (string.Equals(key.ToString(), text, StringComparison.OrdinalIgnoreCase)) return key;
            return fallback;
        }

        /// <summary>
        /// True on the frame the key goes down.
        /// </summary>
        public static bool Down(KeyCode key) => Input.GetKeyDown(key);
    }
}
