using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public static SoundManager instance;

	public AudioSource audioSource;
	// One clip for each SoundType, in the enum's order.
	public AudioClip[] clips;

	/// <summary>
	/// Finds the scene's SoundManager on first access and caches it.
	/// </summary>
	public static SoundManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<SoundManager>();
			}

			return instance;
		}
	}

	public void PlaySound(SoundType type)
	{
		audioSource.PlayOneShot(clips[(int)type]);
	}
}
