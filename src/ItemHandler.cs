/*
 * Each frame, keeps a collided item unrotated, plays its destroy animation once when a shared flag
 * is set, and destroys the parent object when it drops below y -10.
 */
using UnityEngine;

public class ItemHandler : MonoBehaviour {
    [HideInInspector]
    public bool bCollided;

    Animator anim;
    bool bPlayAnimOnce;
    
	void Start () {
        anim = GetComponent<Animator>();
	}
	
	void Update () {
        if (bCollided)
            transform.localRotation = Quaternion.Euler(0, 0, 0);

        // bPlayAnimOnce stops the clip (named after the object plus "Destroy") from restarting
        // every frame; objects named "Coin" skip it.
        if (MainCharAnim.bChopsBelch2 && !bPlayAnimOnce && gameObject.name != "Coin") {
            bPlayAnimOnce = true;
            anim.Play(gameObject.name + "Destroy");
        }

        if (gameObject.transform.parent.gameObject.transform.position.y < -10)
            animCompletedDestroy();
    }

    void animCompletedDestroy () {
        Destroy(gameObject.transform.parent.gameObject);
    }
}
