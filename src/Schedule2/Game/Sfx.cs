/*
 * Thin wrappers over AudioClip creation and sample upload; SetData returns false for a null clip
 * instead of calling into it.
 */
using Il2CppInterop.Runtime.InteropTypes.Arrays;
using UnityEngine;

namespace Schedule2.Game
{
    internal static class Sfx
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => AudioClip.Create(name, lengthSamples, channels, frequency, stream);

        public static bool SetData(AudioClip clip, Il2CppStructArray<float> data, int offset)
            => clip != null && clip.SetData(data, offset);
    }
}
