/*
 * Animates the remove-ads button: appear plays unless already active, its completion marks it
 * active and visible, and disappear hides it along with the icon. showNextButton brings in the
 * restore button and this icon once, until buttonDisappearCompleted clears its latch. A tap plays
 * feedback and starts the Purchaser buy.
 */
using UnityEngine;

public class NCStoreHandler : MonoBehaviour
{
	public MainCharHandler mainCharHandler;
	public RestoreHandler restoreButton;
	public NCStoreIconHandler icon;
	public AudioClip sfxAppear;
	public AudioClip sfxPressed;
	private Animator anim;
	private SpriteRenderer iconSprite;
	private AudioSource audioSource;
	[HideInInspector]
	public bool bStoreInitialized;
	[HideInInspector]
	public static bool bAdsRemoved = false;
	[HideInInspector]
	public bool bActive;
	private bool bDebug;
	private bool bNextButtonAppear;
	void Start ()
	{
		anim = GetComponent<Animator> ();
		iconSprite = icon.GetComponent<SpriteRenderer> ();
		iconSprite.enabled = false;
		
		audioSource = GetComponent<AudioSource>();
		audioSource.loop = false;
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
		bNextButtonAppear = false;
		anim.Play("NCButtonInvisible");
		iconSprite.enabled = false;
	}

	private void showNextButton()
	{
		if(!bNextButtonAppear)
		{
			bNextButtonAppear = true;
			restoreButton.playButtonAppear();
			iconSprite.enabled = true;
		}
	}

	public void purchaseIAP()
	{
		anim.Play ("NCButtonTap");
		icon.playIconDepressed();
		audioSource.clip = sfxPressed;
		audioSource.Play();
		// Buy the remove ads IAP
		Purchaser.instance.BuyTurnOffAds();
	}
}
