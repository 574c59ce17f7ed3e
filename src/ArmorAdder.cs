/*
 * On a repeating timer set up in Start, adds a Buff built from 11, duration, armorPercentage and
 * icon to the CharacterData on the same object, then calls UpdateData and plays the audio named
 * after this class.
 */
using UnityEngine;

public class ArmorAdder : MonoBehaviour
{
    [SerializeField] public float timeBetween = 5;

    public float firstTime = 5;

    public float duration = 2.5f; // The duration of the buff

    public float armorPercentage = 1.8f;

    public Sprite icon;

    public void Start(){
        // InvokeRepeating finds the method by its name string, so renaming IncreaseArmor silently
        // stops the buff.
        InvokeRepeating("IncreaseArmor", firstTime, timeBetween);
    }

    public void Update(){
    }

    public void IncreaseArmor(){
        Debug.Log("Adding buff increase armor for boss!");
        CharacterData characterData = this.gameObject.GetComponent<CharacterData>();
        characterData.AddBuff(new Buff(11, duration, armorPercentage, icon));
        characterData.UpdateData(); // Send out new information
        // Play sound for it
        this.gameObject.GetComponent<CharacterAudio>().PlayAudioWithName(this.GetType().Name);
    }
}
