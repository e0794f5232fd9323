using UnityEngine;

public class BGAudioHandler : MonoBehaviour
{
	public AudioClip bgmTitle;
	public AudioClip bgmGame;
	private AudioSource audioSource;
	void Start ()
	{
		audioSource = GetComponent<AudioSource>();
		audioSource.loop = true;
		setGameStarted(false);
	}

	public void setGameStarted(bool setting)
	{
		if(setting)
		{
			audioSource.clip = bgmGame;
		}
		else
		{
			audioSource.clip = bgmTitle;
		}
		audioSource.Play();
	}
}
