/*
 * Plays the ads icon's depressed animation on request, and switches back to the plain icon clip
 * when iconDepressedCompleted runs.
 */
using UnityEngine;

public class NCStoreIconHandler : MonoBehaviour {
    Animator anim;
    private SpriteRenderer sprite;

    void Start(){
        anim = GetComponent<Animator> ();
    }

    public void playIconDepressed(){
        anim.Play ("NCButtonAdsIconDepressed");
    }

    void iconDepressedCompleted(){
        anim.Play ("NCButtonAdsIcon");
    }
}
