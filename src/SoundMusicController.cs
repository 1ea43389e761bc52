/*
 * Plays random background music from the clips under Resources/Sounds whose names contain "music".
 * The "isSound" preference is inverted: 0, which is also the value when unset, means sound is on.
 * Update starts a new random track whenever the current one ends and stops playback while sound is
 * off. SwitchON_OFFSound flips the preference and the flag together, and Update reacts on the next
 * frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class SoundMusicController : MonoBehaviour {

    public static List<AudioClip> list_background_music = new List<AudioClip>();
    private AudioSource audioSource;

    void Awake() {
        if (PlayerPrefs.GetInt("isSound") == 0) {
            StaticParams.isSound = true;
        } else {
            StaticParams.isSound = false;
        }

        if (list_background_music.Count == 0) {
            foreach (AudioClip p in Resources.LoadAll<AudioClip>("Sounds/")) {
                if (p.name.Contains("music")) {
                    list_background_music.Add(p);
                }
            }
        }
    }

    void Start() {
        audioSource = GetComponent<AudioSource>();
    }

    private void Update() {
        if (StaticParams.isSound) {
            if (!audioSource.isPlaying) {
                // Random.Range with integer bounds excludes the upper bound, so every index is
                // valid.
                audioSource.clip = list_background_music[Random.Range(0, list_background_music.Count)];
                audioSource.Play();
            }
        } else {
            audioSource.Stop();
        }
    }

    public static void SwitchON_OFFSound() {
        if (PlayerPrefs.GetInt("isSound") == 0) {
            PlayerPrefs.SetInt("isSound", 1);
            StaticParams.isSound = false;
        } else {
            PlayerPrefs.SetInt("isSound", 0);
            StaticParams.isSound = true;
        }
    }
}
