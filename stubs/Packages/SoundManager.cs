// Stand-in for the Sound Manager asset: a sound device that keeps its two volumes and what was played.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum SoundDuckingSetting { DoNotDuck }

public static class SoundManager
{
    public static float volumeSFX = 1f, volumeMusic = 1f;
    public static readonly List<string> played = new List<string>();

    public static void PlaySFX(string clipName, bool looping = false, float delay = 0f, float volume = float.MaxValue,
        float pitch = float.MaxValue, Vector3 location = default(Vector3), Action callback = null,
        SoundDuckingSetting duckingSetting = SoundDuckingSetting.DoNotDuck, float duckVolume = 0f, float duckPitch = 1f)
    {
        if (volumeSFX > 0) played.Add(clipName);
    }

    public static void SetVolumeSFX(float volume) { volumeSFX = volume; }
    public static void SetVolumeMusic(float volume) { volumeMusic = volume; }
}
