/*
 * Switches this object's Animator between a pressed leaderboards icon clip and its normal clip.
 */
using UnityEngine;

public class LeaderboardsIconHandler : MonoBehaviour {

	private Animator anim;
	private SpriteRenderer sprite;
	
	// Use this for initialization
	void Start () {
		// Play calls made before Start find anim still null.
		anim = GetComponent<Animator>();
	}

	public void playIconDepressed() {
		anim.Play("NCButtonLeaderboardsIconDepressed");
	} 
	
	void iconDepressedCompleted() {
		anim.Play("NCButtonLeaderboardsIcon");
	}
}
