using UnityEngine;

/// <summary>
/// Plays the rider's sounds on the AudioSource of this object.
/// </summary>
public class AudioController : MonoBehaviour
{
	public AudioClip deathClip;
	public AudioClip dashClip;
	public AudioClip trickSuccessClip;
	public AudioClip landingClip;

	private AudioSource source;

	void Awake ()
	{
		source = GetComponent<AudioSource>();
	}

	public void DeathSound ()
	{
		source.PlayOneShot(deathClip);
	}

	public void DashSound ()
	{
		source.PlayOneShot(dashClip);
	}

	public void TrickSuccess ()
	{
		source.PlayOneShot(trickSuccessClip);
	}

	public void Landing ()
	{
		source.PlayOneShot(landingClip);
	}
}
