// Stand-in for the MundoSound audio asset (no registry serves it): each sound plays on a new object
// with an AudioSource, which is returned, and its clip's name is printed. A one-shot sound's object
// goes at the end of the frame, as the blank clips have no length; a looping one stays.
using UnityEngine;

public static class MundoSound
{
    public static AudioSource Play(AudioClip clip) { return Play(clip, 1f, false); }
    public static AudioSource Play(AudioClip clip, float volume) { return Play(clip, volume, false); }
    public static AudioSource Play(AudioClip clip, bool loop) { return Play(clip, 1f, loop); }

    public static AudioSource Play(AudioClip clip, float volume, bool loop)
    {
        GameObject go = new GameObject("Sound " + clip.name);
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.loop = loop;
        source.Play();
        Engine.Output.WriteLine("[sound] " + clip.name + (loop ? " (loop)" : ""));
        if (!loop) Object.Destroy(go);
        return source;
    }
}
