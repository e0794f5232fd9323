using UnityEngine;

public class BGTransitionAnimHandler : MonoBehaviour {

	private Animator anim;
	
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}

	public void playBgSceneTransition() {
		anim.Play("BGSceneTransition");
	} 
	
	public void playBgTransition() {
		anim.Play("BGTransition");
	}
}
