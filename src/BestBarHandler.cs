using UnityEngine;

/// <summary>
/// Best bar on the end screen; the score bar brings it in once its own appear animation ends.
/// </summary>
public class BestBarHandler : MonoBehaviour
{
	public MeshRenderer bestText;
	public AudioClip sfxBarAppear;
	private Animator anim;
	private AudioSource audioSource;
	void Start ()
	{
		anim = GetComponent<Animator>();
		bestText.enabled = false;
		audioSource = GetComponent<AudioSource>();
		audioSource.loop = false;
	}

	public void playAnimAppear()
	{
		anim.Play ("ELHBestBar");
		bestText.enabled = true;
		audioSource.clip = sfxBarAppear;
		audioSource.Play ();
	}

	public void playAnimInvisible()
	{
		anim.Play ("ELHBestBarInvisible");
		bestText.enabled = false;
	}
}
