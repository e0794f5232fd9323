using UnityEngine;

public class ComboScoreBGAnimHandler : MonoBehaviour {

	private Animator anim;
	
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}

	public void playAppearAnim() {
		anim.Play("ComboScoreBGAppear");
	} 
	
	public void playShakeAnim() {
		anim.Play("ComboScoreBGShake");
	} 
	
	public void playDisappearAnim() {
		anim.Play("ComboScoreBGDisappear");
	}
}
