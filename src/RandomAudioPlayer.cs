/*
 * Plays a random clip when the player enters this trigger, but only while the player's landing
 * state is not 0.
 */
using UnityEngine;

public class RandomAudioPlayer : MonoBehaviour
{
	public AudioClip[] audioClips;

	private int randNum;

	private void Start()
	{
		GetComponent<AudioSource>().Stop();
	}

	private void Update()
	{
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.name.Contains("Player") && PlayerController.Instance._landState != 0)
		{
			PlayRandomAudioSound();
		}
	}

	private void PlayRandomAudioSound()
	{
		// Range(0, 3) yields 0, 1 or 2, so a sound plays two times in three.
		if (Random.Range(0, 3) > 0)
		{
			randNum = Random.Range(0, audioClips.Length);
			GetComponent<AudioSource>().PlayOneShot(audioClips[randNum]);
		}
	}
}
