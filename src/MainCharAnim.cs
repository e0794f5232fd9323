/*
 * Drives the character's Animator through named states and gates which ones may start. playAnim is
 * the single entry point: while a belch is playing nothing new starts, during a bad-item bite
 * other states are refused, and after game over only the death, time and neutral closed states get
 * through. The private completion methods release these locks and pick the follow-up state, while
 * the main handler pushes game-over, mouth and bad-item state in through the setters.
 */
using UnityEngine;

public class MainCharAnim : MonoBehaviour
{
	public GameObject chopsExplosion;
	public GameObject badItemBump;
	public AudioClip sfxEyeBlink;
	[HideInInspector]
	public static bool bChopsBelch2 = false;
	private Animator spriteAnim;
	private AudioSource audioSource;
	private bool bGameOver;
	private bool bMouthOpen;
	private int hitByGoodItemCount = 1;
	private bool bNomBadItem;
	private int badItemsEaten;
	private int deathAnim;
	private GameObject chopsExplosionSprite;
	private GameObject badItemBumpSprite;
	[HideInInspector]
	public bool bChopsBelch;

	void Start ()
	{
		spriteAnim = GetComponent<Animator>();
		playAnim ("ChopsClosed");
		
		audioSource = GetComponent<AudioSource> ();
		audioSource.loop = false;
		
		Random.seed = Mathf.FloorToInt(Time.fixedTime);
		// The upper bound is exclusive, so this picks 1 or 2.
		deathAnim = Random.Range(1, 3);
	}

	public void setGameOver(bool setting)
	{
		bGameOver = setting;
	}

	public void setMouthOpen(bool setting)
	{
		bMouthOpen = setting;
	}

	public void setBadItemsEaten(int setting)
	{
		badItemsEaten = setting;
	}

	public void playAnim(string animName)
	{
		if((!bGameOver && !bNomBadItem) || (bGameOver && (animName == "ChopsDeath1" || animName == "ChopsDeath2" || animName == "ChopsTime" || animName == "ChopsClosedNeutral")))
		{
			if(!bChopsBelch)
			{
				if(animName == "ChopsNomBadItem")
				{
					bNomBadItem = true;
				}
				else if(animName == "ChopsBelch")
				{
					bChopsBelch = true;
				}

				bChopsBelch2 = bChopsBelch;
				spriteAnim.Play (animName);
			}
		}
	}

	public void playEatGoodItemAnim()
	{
		// Alternates between ChopsNom and ChopsNom2, so an eat during a running nom starts a
		// different state instead of the same one.
		if(spriteAnim.GetCurrentAnimatorStateInfo(0).IsName("ChopsNom"))
		{
			playAnim ("ChopsNom2");
		}
		else
		{
			playAnim ("ChopsNom");
		}
	}

	public void playHitByGoodItem()
	{
		playAnim ("ChopsSplat" + hitByGoodItemCount);
		hitByGoodItemCount ++;
		if(hitByGoodItemCount > 3)
		{
			hitByGoodItemCount = 1;
		}
	}

	public void createChopsExplosion()
	{
		Vector3 explosionPos = transform.position;
		explosionPos.z -= 1;
		chopsExplosionSprite = Instantiate (chopsExplosion, explosionPos, Quaternion.identity);
		// Flips between 1 and 2 before playing, so if Start picked 1 the first death plays
		// ChopsDeath2.
		if(deathAnim == 1)
		{
			deathAnim = 2;
		}
		else
		{
			deathAnim = 1;
		}
		playAnim ("ChopsDeath" + deathAnim);
	}

	public void createBadItemBump(Vector3 pos)
	{
		pos.z -= 1;
		badItemBumpSprite = Instantiate (badItemBump, pos, Quaternion.identity);
	}

	public void playChopsTimeAnim()
	{
		// Setting three bad items makes later closes pick ChopsClosedNeutral.
		badItemsEaten = 3;
		playAnim("ChopsTime");
	}

	public void playEyeBlinkSound()
	{
		if(!audioSource.isPlaying && GetComponent<SpriteRenderer>().enabled)
		{
			audioSource.clip = sfxEyeBlink;
			audioSource.pitch = 1.0f;
			audioSource.Play();
		}
	}

	private void chopsNomAnimCompleted()
	{
		bChopsBelch = false;
		bChopsBelch2 = bChopsBelch;
		if(bMouthOpen)
		{
			playAnim ("ChopsOpen");
		}
		else
		{
			chopsQuickCloseAnimCompleted();
		}
	}
	
	private void chopsQuickOpenAnimCompleted()
	{
		playAnim ("ChopsOpen");
	}

	private void chopsQuickCloseAnimCompleted()
	{
		if(badItemsEaten <= 1 && !bGameOver)
		{
			playAnim ("ChopsClosed");
		}
		else
		{
			playAnim ("ChopsClosedNeutral");
		}
	}

	private void chopsNomBadItemCompleted()
	{
		bNomBadItem = false;
		playAnim("ChopsBadItemStun");
	}
}
