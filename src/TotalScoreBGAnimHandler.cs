using UnityEngine;

public class TotalScoreBGAnimHandler : MonoBehaviour {

	private Animator anim;
	
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}

	public void playAppearAnim() {
		anim.Play("TotalScoreBGAppear");
	} 
	
	public void playDisappearAnim() {
		anim.Play("TotalScoreBGDisappear");
	}
}
