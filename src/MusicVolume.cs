/*
 * Sets the attached AudioSource's volume from the saved Music value, or to 0.5 if none is saved.
 */
using UnityEngine;

public class MusicVolume : MonoBehaviour
{
    public void Awake()
    {
        GetComponent<AudioSource>().volume = SaveManager.Get("Music", 0.5f);
    }
}
