using UnityEngine;

public class CameraAnimHandler : MonoBehaviour {

	private Animator anim;
	
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}

	public void playCameraBombShake() {
		anim.Play("CameraBombShake");
	} 
	
	public void playCameraTime() {
		anim.Play("CameraTime");
	}
}
