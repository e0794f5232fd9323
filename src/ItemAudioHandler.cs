/*
 * Plays item sound effects through one AudioSource, so a new clip replaces whatever was playing.
 * Start must run before any play method to cache the source and turn looping off.
 */
using UnityEngine;

public class ItemAudioHandler : MonoBehaviour
{
	public AudioClip[] sfxEatGoodItem = new AudioClip[4];
	public AudioClip sfxItemBump;
	public AudioClip sfxGoodItemSplat;
	public AudioClip sfxEatCoin;
	private AudioSource audioSource;
	void Start ()
	{
		audioSource = GetComponent<AudioSource>();
		audioSource.loop = false;
	}

	/// <summary>
	/// Index must be 0 to 3. The pitch is 1 plus the given rise.
	/// </summary>
	public void playEatGoodItem(int eatGoodItemSound, float pitch)
	{
		// An eat sound is dropped, not queued, while this source is busy; coin, bump and splat
		// sounds cut the current clip off instead.
		if(!audioSource.isPlaying)
		{
			audioSource.clip = sfxEatGoodItem[eatGoodItemSound];
			audioSource.pitch = 1.0f + pitch;
			audioSource.Play();
			
			eatGoodItemSound++;
			if(eatGoodItemSound == 4)
			{
				eatGoodItemSound = 0;
			}
		}
	}

	public void playEatCoin()
	{
		audioSource.clip = sfxEatCoin;
		audioSource.pitch = 1.0f;
		audioSource.Play();
	}

	public void playItemBump()
	{
		audioSource.clip = sfxItemBump;
		audioSource.pitch = 1.0f;
		audioSource.Play();
	}

	public void playGoodItemSplat()
	{
		audioSource.clip = sfxGoodItemSplat;
		audioSource.pitch = 1.0f;
		audioSource.Play();
	}
}
