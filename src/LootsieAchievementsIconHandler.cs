/*
 * Plays the pressed clip for this icon on request, and the normal icon clip when
 * iconDepressedCompleted runs.
 */
using UnityEngine;

public class LootsieAchievementsIconHandler : MonoBehaviour {

	private Animator anim;
	private SpriteRenderer sprite;
	
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}

	public void playIconDepressed() {
		anim.Play("NCButtonLootsieAchievementsIconDepressed");
	} 
	
	void iconDepressedCompleted() {
		anim.Play("NCButtonLootsieAchievementsIcon");
	}
}
