/*
 * Drives the Noms character's animator and sound. The three fire methods each alternate between
 * two animation states and play a matching clip, while game-over and refill set flags that block
 * further firing. restartGame clears bGameOver and then calls nomsFireCompleted, which clears
 * bRefill and returns Noms to idle. Start must run before any play method, because it fetches the
 * Animator and AudioSource they use.
 */
using UnityEngine;

public class NomsHandler : MonoBehaviour {
    public NomsBackingHandler nomsBacking;
    public AudioClip sfxNomsWhistle; 
    public AudioClip sfxNomsGoodItemPop;
    public AudioClip sfxNomsBadItemPop; 
    public AudioClip sfxNomsCoinPop; 
	private Animator anim;
    private AudioSource audioSource;
    private bool bGameOver;
    private bool bRefill;
    /// <summary>
    /// bFire1 is shared by good-item and coin fire, so the two kinds together alternate between
    /// NomsFire and NomsFire2, while bFire2 alternates the bad-item states on its own. Because both
    /// start true, the first shot uses NomsFire or NomsFire3.
    /// </summary>
    private bool bFire1 = true;
    private bool bFire2 = true; 


    // Use this for initialization
    void Start () {
		anim = this.GetComponent<Animator>();
        audioSource = this.GetComponent<AudioSource>();
        // Looping is off so each pop or whistle plays once, and assigning a new clip before Play
        // replaces whatever was sounding.
        audioSource.loop = false;
    }

    public void restartGame() {
        bGameOver = false;
        nomsFireCompleted(); 
    }

    public void playNomsFireGoodItem() {
        if (!bGameOver && !bRefill) {
            if (bFire1) {
                bFire1 = false;
                anim.Play("NomsFire"); 
            }
            else {
                bFire1 = true; 
                anim.Play("NomsFire2");
            }
            audioSource.clip = sfxNomsGoodItemPop;
            audioSource.Play();
        }
    }

    public void playNomsFireCoin() {
        if (!bGameOver && !bRefill) {
            if (bFire1) {
                bFire1 = false;
                anim.Play("NomsFire"); 
            }
            else {
                bFire1 = true; 
                anim.Play("NomsFire2");
            }
            audioSource.clip = sfxNomsCoinPop;
            audioSource.Play();
        }
    }

    public void playNomsFireBadItem() {
        if (!bGameOver && !bRefill) {
            if (bFire2) {
                bFire2 = false;
                anim.Play("NomsFire3"); 
            }
            else {
                bFire2 = true; 
                anim.Play("NomsFire4");
            }
            audioSource.clip = sfxNomsBadItemPop;
            audioSource.Play();
        }
    }

    public void playNomsGameOver(bool bTimeOut) {
        // Set before choosing the animation so any later fire call is ignored. Only a time-out
        // also triggers the backing's whistle and plays the whistle clip here.
        bGameOver = true;
        if (bTimeOut) {
            anim.Play("NomsTime");
            nomsBacking.playAnimWhistle();
            audioSource.clip = sfxNomsWhistle;
            audioSource.Play();
        }
        else {
            anim.Play("Noms3Bombs");
        }
    }

    public void playNomsRefill() {
        anim.Play("NomsRefill");
        // While this is true, fire calls do nothing, and nomsTimeCompleted skips Noms3Bombs.
        bRefill = true; 
    }

    private void nomsFireCompleted() {
        bRefill = false;
        // If the game is over, the current pose is left in place instead of going back to idle.
        if (!bGameOver)
            anim.Play("NomsIdle");
    }

    private void nomsTimeCompleted() {
            if (!bRefill)
                anim.Play("Noms3Bombs");
    }

}
