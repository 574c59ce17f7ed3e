/*
 * Plays a character's sound effects through its AudioSource at one shared volume, only while the
 * "SFX" player preference is 1, which is also its value when unset. Clips are chosen by a fixed
 * slot, by index into the spell list, or by spell name.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterAudio : MonoBehaviour {


	public AudioClip attack;
	public AudioClip levelUp;
	public AudioClip death;
	public List<SpellAudio> spells;

	public float characterAudioVolume = 0.7f;

	private AudioSource audioSource;

	void Start () {
		// audioSource is set only here, so the Play methods depend on Start having already run.
		audioSource = GetComponent<AudioSource>();
	}

	public void PlayAttackAudio() {
		if (attack != null && PlayerPrefs.GetInt("SFX", 1) == 1) {
			audioSource.PlayOneShot(attack, characterAudioVolume);
		}
	}

	public void PlayLevelUpAudio() {
		if (levelUp != null && PlayerPrefs.GetInt("SFX", 1) == 1) {
			audioSource.PlayOneShot(levelUp, characterAudioVolume);
		}
	}

	public void PlayDeathAudio() {
		if (death != null && PlayerPrefs.GetInt("SFX", 1) == 1) {
			audioSource.PlayOneShot(death, characterAudioVolume);
		}
	}

	public void PlaySpellPosition(int position) {
		// With three spells, positions 0 to 2 pass this check.
		if (spells.Count - 1 >= position && PlayerPrefs.GetInt("SFX", 1) == 1) {
            audioSource.PlayOneShot(spells[position].audio, characterAudioVolume);
        } else {
            // Also reached when the SFX preference is off.
            Debug.Log("Could not find audio.");
        }
	}

	public void PlayAudioWithName(string spellName) {
        // The loop never stops early, so every spell with a matching name plays.
        foreach (SpellAudio spell in spells) {
            if (spell.name.Equals(spellName) && PlayerPrefs.GetInt("SFX", 1) == 1) {
                if (spell.audio != null) {
                    audioSource.PlayOneShot(spell.audio, characterAudioVolume);
                } else {
                    Debug.Log("No audio for this spell: " + spell.name);
                }
            }
        }
	}


}
