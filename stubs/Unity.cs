// Stand-in for Unity: only the members that the mods call. GUI is the renderer: it records each
// fill and label of the current frame as a line of text, which the stand-in game prints.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15
    }

    public static class Input
    {
        // The keys that went down this frame, and those that go down on the next.
        internal static HashSet<KeyCode> Down = new(), Next = new();

        /// <summary>
        /// A key counts as down only in the frame after its key command, and keys come only from
        /// those commands, never from a keyboard.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => Down.Contains(key);
    }

    public static class Time
    {
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 1920 by 1080, while Unity reports the real window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Exp(float f) => MathF.Exp(f);
        public static float Clamp01(float f) => Math.Clamp(f, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static int RoundToInt(float f) => (int)MathF.Round(f);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public override string ToString() => FormattableString.Invariant($"{x:0.#} {y:0.#} {width:0.#} {height:0.#}");
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new(1, 1, 1);
        public override string ToString() => FormattableString.Invariant($"{r:0.##} {g:0.##} {b:0.##} {a:0.##}");
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public enum TextAnchor { MiddleLeft, MiddleCenter, MiddleRight }

    public enum FontStyle { Normal, Bold }

    public class Texture2D
    {
        public static Texture2D whiteTexture { get; } = new();
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public FontStyle fontStyle { get; set; }
        public GUIStyleState normal { get; } = new();
    }

    public static class GUI
    {
        internal static readonly List<string> Drawn = new();
        public static Color color { get; set; } = Color.white;

        public static void DrawTexture(Rect position, Texture2D image) => Drawn.Add($"fill {position} {color}");

        /// <summary>
        /// The style's alignment is left out of the recorded line, so the anchor never shows in the
        /// output, whereas Unity places the text by it.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) =>
            Drawn.Add($"text {position} {style.normal.textColor} {style.fontSize}{(style.fontStyle == FontStyle.Bold ? " bold" : "")}: {text}");
    }

    public class AudioClip
    {
        public string name { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        // The samples given, interleaved by channel.
        public float[] Data { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new() { name = name, samples = lengthSamples, channels = channels, frequency = frequency, Data = new float[lengthSamples * channels] };

        public bool SetData(Il2CppInterop.Runtime.InteropTypes.Arrays.Il2CppStructArray<float> data, int offsetSamples)
        {
            for (int i = 0; i < data.Length; i++) Data[offsetSamples * channels + i] = data[i];
            return true;
        }
    }
}
