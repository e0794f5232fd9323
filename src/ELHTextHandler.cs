/*
 * Switches this object's Animator to an idle clip when mainAnimCompleted runs.
 */
using UnityEngine;

public class ELHTextHandler : MonoBehaviour {
	
	private Animator anim;
	
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}

	void mainAnimCompleted() {
		anim.Play("NCTimeUpIdle");
	} 
}
