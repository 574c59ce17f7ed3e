/*
 * Plays a chain of random music clips chosen by the game state (town, fight or boss), with each
 * clip scheduling the next pick after its own length through Invoke. The on/off flag lives on
 * UIHandler.bgmOn and is shared with the UI. Start reads the saved BGM preference, which defaults
 * to on, and starts the chain only when it is on. Toggle flips the flag, stores it in PlayerPrefs
 * and starts or stops playback, while Game calls PlayNewTrack when the state changes.
 */
using Assets.Scripts.util;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundAudio : MonoBehaviour
{
    public List<AudioClip> townTracks = new List<AudioClip>();
    public List<AudioClip> backgroundTracks = new List<AudioClip>();
    public List<AudioClip> bossTracks = new List<AudioClip>();

    private AudioSource audioSource;

    public GameObject button;

    // Start is called before the first frame update
    void Start()
    {

        audioSource = GetComponent<AudioSource>();

        bool bgmOn = true;

        if (PlayerPrefs.GetInt("BGM", 1) == 0)
        {
            bgmOn = false;
        }

        Debug.Log("Checking if we should start playing music:" + bgmOn.ToString());

        if (bgmOn)
        {
            StartPlaying();
        }
    }

    public void PlayNewTrack()
    {
        audioSource.Stop();
        // Cancelling the pending call keeps the cut-off clip's scheduled pick from firing later
        // and starting a second parallel chain.
        CancelInvoke("PlayRandomBackgroundMusic");
        PlayRandomBackgroundMusic();
    }

    private void PlayRandomBackgroundMusic()
    {
        // With the flag off the chain ends here without rescheduling, which is how StopPlaying
        // ends it even though it leaves any pending Invoke in place.
        if (Locator.GetUIHandler().bgmOn)
        {
            int state = Locator.GetGame().STATE;

            // A state matching none of the three branches keeps the previous clip, so it simply
            // plays again.
            if (state == Game.TOWN)
            {
                audioSource.clip = townTracks[CalculationUtil.GetRandomInt(0, townTracks.Count)];
            }
            else if (state == Game.FIGHT)
            {
                audioSource.clip = backgroundTracks[CalculationUtil.GetRandomInt(0, backgroundTracks.Count)];
            }
            else if (state == Game.BOSS)
            {
                audioSource.clip = bossTracks[CalculationUtil.GetRandomInt(0, bossTracks.Count)];
            }

            audioSource.Play();
            // Invoke runs on scaled time, so while Game pauses with a time scale of 0 the next
            // pick is held back.
            Invoke("PlayRandomBackgroundMusic", audioSource.clip.length);

        }
    }

    public void StartPlaying()
    {
        Debug.Log("Start playing background music");
        Locator.GetUIHandler().bgmOn = true;

        // A chain still pending from before a stop is cancelled, so only one chain runs.
        CancelInvoke("PlayRandomBackgroundMusic");
        PlayRandomBackgroundMusic();
    }

    public void StopPlaying()
    {
        Debug.Log("Stop background music");
        Locator.GetUIHandler().bgmOn = false;

        audioSource.Stop();
    }

    public void Toggle()
    {
        // The flag is flipped here first, and StartPlaying or StopPlaying then set it again to the
        // same value.
        Locator.GetUIHandler().bgmOn = !Locator.GetUIHandler().bgmOn;

        if (Locator.GetUIHandler().bgmOn)
        {
            PlayerPrefs.SetInt("BGM", 1);
            StartPlaying();
        }
        else
        {
            PlayerPrefs.SetInt("BGM", 0);
            StopPlaying();
        }

        Locator.GetUIHandler().SetSBGMText();
    }
}
