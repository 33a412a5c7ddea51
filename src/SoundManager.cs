using UnityEngine;

/// <summary>
/// Plays the game's sound effects on its own source and holds the engine loops.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager obj;

    // The engine loop: [0] normal, [1] booster.
    public AudioClip[] source4clips;

    [SerializeField]
    AudioClip[] source3clips;
    [SerializeField]
    AudioSource source3;

    void Awake()
    {
        obj = this;
    }

    /// <summary>
    /// Plays effect clip of source3clips. The int and the label are accepted and not used.
    /// </summary>
    public void PlaySource3Clip(int clip, int unused, string label)
    {
        source3.clip = source3clips[clip];
        source3.Play();
    }
}
