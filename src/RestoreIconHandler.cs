/*
 * Plays the restore icon's depressed animation on request, then switches back to the plain restore
 * icon clip when iconDepressedCompleted runs.
 */
using UnityEngine;

public class RestoreIconHandler : MonoBehaviour {
    
    Animator anim;
    private SpriteRenderer sprite;
    
    void Start(){
        anim = GetComponent<Animator> ();
    }
    
    public void playIconDepressed(){
        anim.Play ("NCButtonRestoreIconDepressed");
    }
    
    void iconDepressedCompleted(){
        anim.Play ("NCButtonRestoreIcon");
    }
}
