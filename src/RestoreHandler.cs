/*
 * Animates the restore button the same way as the remove-ads button: appear is skipped while
 * active, completion marks it active and visible, and a tap plays feedback and asks the Purchaser
 * to restore purchases.
 */
using UnityEngine;

public class RestoreHandler : MonoBehaviour
{
	public RestoreIconHandler icon;
	public AudioClip sfxAppear;
	public AudioClip sfxPressed;
	private Animator anim;
	private SpriteRenderer iconSprite;
	private AudioSource audioSource;
	[HideInInspector]
	public bool bActive;
	void Start ()
	{
		anim = GetComponent<Animator> ();
		iconSprite = icon.GetComponent<SpriteRenderer> ();
		iconSprite.enabled = false;
		
		audioSource = GetComponent<AudioSource>();
		audioSource.loop = false;
	}

	public void restorePurchases()
	{
		anim.Play ("NCButtonTap");
		icon.playIconDepressed();
		audioSource.clip = sfxPressed;
		audioSource.Play();
		// Call the restore purchases script function
		Purchaser.instance.RestorePurchases();
	}

	public void playButtonAppear()
	{
		if(!bActive)
		{
			anim.Play("NCButtonAppear");
			audioSource.clip = sfxAppear;
			audioSource.Play();
		}
	}

	public void playButtonDisappear()
	{
		// Hiding clears bActive at once, so an appear call during the disappear animation starts
		// it again.
		bActive = false;
		anim.Play ("NCButtonDisappear");
		iconSprite.enabled = false;
	}

	private void buttonAppearCompleted()
	{
		bActive = true;
		anim.Play("NCButtonVisible");
	}
	
	public void buttonDisappearCompleted()
	{
		bActive = false;
		anim.Play("NCButtonInvisible");
		iconSprite.enabled = false;
	}

	/// <summary>
	/// Only enables the icon, and may be called any number of times.
	/// </summary>
	private void showNextButton()
	{
		iconSprite.enabled = true;
	}
}
