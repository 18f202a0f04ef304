/*
 * Shows or hides the depot's mod objects from an array of flags, and controls the depot's audio
 * source.
 */
using UnityEngine;

public class DepotConfigurator : MonoBehaviour
{
    public GameObject[] Mods;
    public AudioSource Audio;

    // mods[i] > 0: mod i is fitted.
    public void SetProperties(int[] mods)
    {
        for (int i = 0; i < Mods.Length; i++)
        {
            // For example, mods {1, 0, 1} with four Mods shows mods 0 and 2 and hides 1 and 3,
            // because index 3 is past the array.
            Mods[i].SetActive(i < mods.Length && mods[i] > 0);
        }
    }

    public void PlayAudio(bool play)
    {
        if (play)
            Audio.Play();
        else
            Audio.Stop();
    }

    public void SetSoundVolume(float volume)
    {
        Audio.volume = volume;
    }
}
