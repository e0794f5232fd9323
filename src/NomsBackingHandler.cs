/*
 * Plays one of three named Animator states on this object; Start must run before any play call so
 * the Animator is cached.
 */
using UnityEngine;

public class NomsBackingHandler : MonoBehaviour {

	Animator anim;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}

	public void playAnimIdle() {
		anim.Play("NomsBackingAnimIdle");
	}

	public void playAnimInvisible() {
		anim.Play("NomsBackingInvisible");
	}

	public void playAnimWhistle() {
		anim.Play("NomsBackingWhistleAnim");
	}
}
