/*
 * Switches the shadow's Animator between three named states, starting in the invisible state once
 * Start has cached the Animator.
 */
using UnityEngine;

public class ChopsShadowHandler : MonoBehaviour
{
	private Animator anim;
	void Start ()
	{
		anim = GetComponent<Animator>();
		playChopsShadowInvisible();
	}

	public void playChopsShadow()
	{
		anim.Play ("ChopsShadow");
	}

	public void playChopsShadowInvisible()
	{
		anim.Play ("ChopsShadowInvisible");
	}

	public void playChopsShadowBombHit()
	{
		anim.Play ("ChopsShadowBombHit");
	}
}
