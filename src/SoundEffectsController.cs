/*
 * Loads every clip under Resources/Sounds whose name lacks "music" into a static list, filling it
 * only while it is empty so later instances reuse it. The play methods pick a clip by substring
 * match on its name. They play it at the world origin at volume 0.5, but only when
 * StaticParams.isSound is set and a clip was found.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class SoundEffectsController : MonoBehaviour {

    public static List<AudioClip> list_sound_effects = new List<AudioClip>();

    void Awake() {
        if (list_sound_effects.Count == 0) {
            foreach (AudioClip p in Resources.LoadAll<AudioClip>("Sounds/")) {
                if (p.name.Contains("music")) {
                    continue;
                }
                list_sound_effects.Add(p);
            }
        }
    }

    public static void Play_ByType(AuType _auT) {
        AudioClip audioclip;
        // Only slide picks randomly among matches, for example any clip whose name contains
        // "slide". Wheel and every other type take the first match.
        if (_auT == AuType.wheel) {
            audioclip = SelectSingle(_auT.ToString());
        } else {
            if (_auT == AuType.slide) {
                audioclip = SelectRandom(_auT.ToString());
            } else {
                audioclip = SelectSingle(_auT.ToString());
            }
        }
        if (StaticParams.isSound && audioclip != null) {
            // PlayClipAtPoint creates a temporary source, so callers need no AudioSource of their
            // own.
            AudioSource.PlayClipAtPoint(audioclip, Vector2.zero, 0.5f);
        }
    }

    public static void Play_Random_By_Name(string _name) {
        AudioClip audioclip = SelectRandom(_name);
        if (StaticParams.isSound && audioclip != null) {
            AudioSource.PlayClipAtPoint(audioclip, Vector2.zero, 0.5f);
        }
    }

    public static void Play_By_Name(string _name) {
        AudioClip audioclip = SelectSingle(_name);
        // This loop keeps the last matching clip, which replaces SelectSingle's first match.
        foreach (AudioClip p in list_sound_effects) {
            if (p.name.Contains(_name)) {
                audioclip = p;
            }
        }
        if (StaticParams.isSound && audioclip != null) {
            AudioSource.PlayClipAtPoint(audioclip, Vector2.zero, 0.5f);
        }
    }

    /// <summary>
    /// Picks any clip whose name contains the text, or null when none match, which the play
    /// methods treat as silence.
    /// </summary>
    public static AudioClip SelectRandom(string _name) {
        List<AudioClip> list = new List<AudioClip>();
        foreach (AudioClip p in list_sound_effects) {
            if (p.name.Contains(_name)) {
                list.Add(p);
            }
        }
        return list.Count == 0 ? null : list[Random.Range(0, list.Count)];
    }

    public static AudioClip SelectSingle(string _name) {
        // Returns the first match in load order, or null when no name contains the text.
        foreach (AudioClip p in list_sound_effects) {
            if (p.name.Contains(_name)) {
                return p;
            }
        }
        return null;
    }
}
