/*
 * Pairs an audio clip with a name, both editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class SpellAudio
{
    [SerializeField]
    public AudioClip audio;

    [SerializeField]
    public string name;
    
}
