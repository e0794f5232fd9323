/*
 * Plays flash clips on this object's Animator for bomb, coin, pour and time effects; the bomb
 * flash also shakes the assigned camera.
 */
using UnityEngine;

public class ExplodeFlashAnimHandler : MonoBehaviour {

	public CameraAnimHandler gameCamera;
	
	private Animator anim;
	
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}

	public void playBombExplodeAnim() {
		anim.Play("NCBombExplodeFlash");
		// gameCamera has to be set before a bomb flash is played.
		gameCamera.playCameraBombShake();
	} 
	
	public void playCoinFlashAnim() {
		anim.Play("NCCoinFlash");
	} 
	
	public void playPourFlash() {
		anim.Play("NCPourFlash");
	} 
	
	public void playTimeFlash() {
		anim.Play("NCTimeFlash");
	} 
	
	/// <summary>
	/// Returns the Animator to idle after the bomb flash.
	/// </summary>
	void bombExplodeAnimCompleted() {
		anim.Play("NCBombExplodeIdle");
	}
}
