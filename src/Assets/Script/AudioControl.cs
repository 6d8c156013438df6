/*
 * Plays a sound loaded from Resources at Sound/ plus the clip name, on a new object of its own,
 * which is destroyed after the clip's length unless the sound loops.
 */
using UnityEngine;

//音效
public class AudioControl
{
    //keep 为 true 时跨场景保留，保证点击后音效能完全播放
    public static void DPlaySoundInstance(string clip, bool loop = false, bool keep = true, float volume = 1f, float pitch = 1f)
    {
        GameObject go = new GameObject(clip);
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = Resources.Load<AudioClip>("Sound/" + clip);
        source.loop = loop;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
        if (keep)
        {
            Object.DontDestroyOnLoad(go);
        }
        if (!loop)
        {
            // A missing clip gives a delay of zero.
            Object.Destroy(go, source.clip != null ? source.clip.length : 0f);
        }
    }
}
