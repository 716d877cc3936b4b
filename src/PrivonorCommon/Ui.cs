/*
 * Draws plain IMGUI output and is meant to be called only from OnGUI. Fill paints a solid
 * rectangle by tinting Unity's shared white texture, and Text draws a label using a style built
 * fresh on each call from a size, colour, anchor and weight.
 */
using UnityEngine;

namespace DORVIREX.PrivonorCommon
{
    /// <summary>
    /// IMGUI drawing; call from OnGUI.
    /// </summary>
    public static class Ui
    {
        public static void Fill(Rect rect, Color color)
        {
            var previous = GUI.color;
            GUI.color = color;
            GUI.DrawTexture(rect, Texture2D.whiteTexture);
            // Putting the previous GUI.color back keeps the tint from colouring whatever is drawn
            // next.
            GUI.color = previous;
        }

        public static void Text(Rect rect, string text, int fontSize, Color color, TextAnchor anchor, bool bold)
        {
            var style = new GUIStyle { fontSize = fontSize, alignment = anchor, fontStyle = bold ? FontStyle.Bold : FontStyle.Normal };
            style.normal.textColor = color;
            GUI.Label(rect, text, style);
        }
    }
}
