/*
 * Holds one clip's settings; SetSource must run before Play, and Play pushes volume and pitch to
 * the source each time, while clip and loop are set once.
 */
using System;
using UnityEngine;

[Serializable]
public class Sound
{
    public string clipName;
    public AudioClip clip;

    public float volume = 1f;
    public float pitch = 1f;
    public bool loop;

    private AudioSource source;

    public void SetSource(AudioSource _source)
    {
        source = _source;
        source.clip = clip;
        source.loop = loop;
    }

    public void Play()
    {
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
    }
}
