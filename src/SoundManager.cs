/*
 * Caches the sound setting in a static int, where -1 means unread. It is loaded lazily from the
 * stored SoundDisabled flag, and SetSoundEnabled updates the cache, then writes and flushes the
 * inverted flag.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    static int soundEnabled = -1;

    public static bool IsSoundEnabled()
    {
        if (soundEnabled == -1)
        {
            soundEnabled = PreviewLabs.PlayerPrefs.GetBool("SoundDisabled") ? 0 : 1;
        }

        return soundEnabled == 1;
    }

    public static void SetSoundEnabled(bool bEnabled)
    {
        soundEnabled = bEnabled ? 1 : 0;
        PreviewLabs.PlayerPrefs.SetBool("SoundDisabled", !bEnabled);
        PreviewLabs.PlayerPrefs.Flush();        
    }

}
