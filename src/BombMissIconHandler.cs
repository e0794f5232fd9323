using UnityEngine;

public class BombMissIconHandler : MonoBehaviour
{
	private Animator anim;
	void Start ()
	{
		anim = GetComponent<Animator>();
	}

	public void playBombMissHidden()
	{
		anim.Play ("BombMissHidden");
	}

	public void playBombMissAppear()
	{
		anim.Play ("BombMissAppear");
	}

	public void playBombMissDisappear()
	{
		anim.Play ("BombMissDisappear");
	}
}
