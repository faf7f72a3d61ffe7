/*
 * Plays the player's sounds. Update calls PlaySlideSound every frame to drive a looping slide clip
 * on the attached AudioSource. The start, jump and landing clips are picked at random from their
 * arrays and played through PlayClipAtPoint at the source's volume, so they never interrupt the
 * loop.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PlayerSounds : MonoBehaviour
{
	public AudioClip[] start;

	public AudioClip[] slidingSound;

	public AudioClip[] jump;

	public AudioClip[] landGood;

	public AudioClip[] landBad;

	public AudioSource source;

	private PlayerController player;

	[SerializeField]
	private bool startedPlaying;

	private void Awake()
	{
		source = GetComponent<AudioSource>();
		player = GetComponent<PlayerController>();
	}

	private void Start()
	{
		source.playOnAwake = false;
		source.loop = true;
		startedPlaying = false;
	}

	private void Update()
	{
		PlaySlideSound(player.isSliding);
	}

	public void PlayStartSound()
	{
		AudioSource.PlayClipAtPoint(start[Random.Range(0, start.Length)], transform.position, source.volume);
	}

	public void PlayJumpSound()
	{
		AudioSource.PlayClipAtPoint(jump[Random.Range(0, jump.Length)], transform.position, source.volume);
	}

	public void PlayLandGoodSound()
	{
		AudioSource.PlayClipAtPoint(landGood[Random.Range(0, landGood.Length)], transform.position, source.volume);
	}

	public void PlayLandBadSound()
	{
		AudioSource.PlayClipAtPoint(landBad[Random.Range(0, landBad.Length)], transform.position, source.volume);
	}

	/// <summary>
	/// The clip starts only on the first sliding frame, and Stop runs on every non-sliding frame.
	/// </summary>
	private void PlaySlideSound(bool sliding)
	{
		if (sliding && !startedPlaying)
		{
			startedPlaying = true;
			// The index is either 0 or 1, so slidingSound needs at least two clips.
			source.clip = slidingSound[Random.Range(0, 2)];
			source.Play();
		}
		else if (!sliding)
		{
			source.Stop();
			startedPlaying = false;
		}
	}
}
