// Replacement for NGUI's NGUITools and RealTime: the helpers that the game calls.
using UnityEngine;

public static class NGUITools
{
    /// <summary>Kept in PlayerPrefs ("Sound"), as NGUI keeps it.</summary>
    public static float soundVolume
    {
        get { return PlayerPrefs.GetFloat("Sound", 1f); }
        set { PlayerPrefs.SetFloat("Sound", value); }
    }

    public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f); }
    /// <summary>No sound device: a clip is "played" when sound is on; nothing is heard.</summary>
    public static AudioSource PlaySound(AudioClip clip, float volume)
    {
        return null;
    }

    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        T c = go.GetComponent<T>();
        return c != null ? c : go.AddComponent<T>();
    }

    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
            if ((c.cullingMask & mask) != 0) return c;
        return null;
    }
}

public static class RealTime
{
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
