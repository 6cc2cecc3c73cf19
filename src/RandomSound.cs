/*
 * Plays a clip from sounds, picked at random or by index, through an AudioSource that defaults to
 * the one on this object.
 */
using System;
using UnityEngine;

public class RandomSound : MonoBehaviour
{
    public AudioClip[] sounds;
    public AudioSource source;
    
    void Awake()
    {
        if (source == null)
        {
            source = GetComponent<AudioSource>();
        }

    }

    [EditorButton]
    public void Play(int id = -1)
    {
        id = GetID(id);

        if (source)
        {
            // A call made while a clip is still playing is ignored instead of cutting it off.
            if(source.isPlaying)
            {
                return;
            }
            if (sounds[id])
            {
                source.clip = sounds[id];
                source.Play();
            }

        }
    }

    public int GetID(int id = -1)
    {
        if (id == -1)
        {
            id = UnityEngine.Random.Range(0, sounds.Length);
        }

        return id;
    }

    public AudioClip GetAudio(int id = -1)
    {
        return sounds[GetID(id)];
    }
}
