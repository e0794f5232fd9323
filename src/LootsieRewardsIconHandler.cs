/*
 * Switches this object's Animator from a pressed rewards icon clip back to its normal clip.
 */
using UnityEngine;

public class LootsieRewardsIconHandler : MonoBehaviour {

	private Animator anim;
	private SpriteRenderer sprite;
	
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}

	public void playIconDepressed() {
		anim.Play("NCButtonLootsieRewardsIconDepressed");
	} 
	
	void iconDepressedCompleted() {
		anim.Play("NCButtonLootsieRewardsIcon");
	}
}
