/*
 * Shows the end-screen score bar: appear plays its animation, enables the score text and plays a
 * sound; when the appear completes it holds the visible state and starts the best bar's appear.
 */
using UnityEngine;

public class ScoreBarHandler : MonoBehaviour
{
	public MeshRenderer scoreText;
	public BestBarHandler bestBar;
	public AudioClip sfxBarAppear;
	private Animator anim;
	private AudioSource audioSource;
	void Start ()
	{
		anim = GetComponent<Animator>();
		scoreText.enabled = false;
		audioSource = GetComponent<AudioSource>();
		audioSource.loop = false;
	}

	public void playAnimAppear()
	{
		anim.Play ("ELHScoreBar");
		scoreText.enabled = true;
		audioSource.clip = sfxBarAppear;
		audioSource.Play ();
	}

	public void playAnimInvisible()
	{
		anim.Play ("ELHScoreBarInvisible");
		scoreText.enabled = false;
	}

	private void appearAnimCompleted()
	{
		anim.Play ("ELHScoreBarVisible");
		bestBar.playAnimAppear();
	}
}
