// Stand-in for the Sound Manager asset: a sound device that keeps its two volumes and what was played.
using System.Collections.Generic;

public static class SoundManager
{
    public static float volumeSFX = 1f, volumeMusic = 1f;
    public static readonly List<string> played = new List<string>();

    public static void PlaySFX(string clipName)
    {
        if (volumeSFX > 0) played.Add(clipName);
    }

    public static void SetVolumeSFX(float volume) { volumeSFX = volume; }
    public static void SetVolumeMusic(float volume) { volumeMusic = volume; }
}
