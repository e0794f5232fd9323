using UnityEngine;

public class TimeBarHandler : MonoBehaviour {

	private Animator anim;
	
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}

	public void playRefillAnim() {
		anim.Play("TimeBarRefill");
	}
}
