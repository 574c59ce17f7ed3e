/*
 * Editor-created asset holding a spell effect object with its name, timing, offsets and rotation.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="SpellInfo", menuName ="My Game/Spell Info")]  
public class SpellInfo : ScriptableObject{

    public GameObject effect;

    public string name;

    public float duration;

    public float delay;

    public float heighOffset;

    public float locationOffset;

    public float rotation;
}
