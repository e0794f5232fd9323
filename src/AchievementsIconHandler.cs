/*
 * Plays a pressed icon clip, then the normal icon clip, on this object's Animator.
 */
using UnityEngine;

public class AchievementsIconHandler : MonoBehaviour {

	private Animator anim;
	private SpriteRenderer sprite;
	
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}

	public void playIconDepressed() {
		anim.Play("NCButtonAchievementsIconDepressed");
	} 
	
	/// <summary>
	/// Brings the icon back to its resting clip after the press.
	/// </summary>
	void iconDepressedCompleted() {
		anim.Play("NCButtonAchievementsIcon");
	}
}
