/*
 * Updates the score display: font size, text and pop animations for the combo and total counters,
 * the life bar's cutoff, and show/hide animations on the two background handlers.
 * bComboScoreShowing keeps the combo panel's appear and disappear animations paired, so each plays
 * once per change of visibility. Start must run first, because it caches the TextMesh components,
 * Animators and material that the update methods use.
 */
using UnityEngine;

public class ScoreHandler : MonoBehaviour {
    public GameObject totalScore; 
    public GameObject comboScore;
    public GameObject lifeBar;
    public ComboScoreBGAnimHandler comboScoreBG;
	public TotalScoreBGAnimHandler totalScoreBG;
    private TextMesh totalScoreMesh;
    private TextMesh comboScoreMesh;
	private Animator totalScoreAnim;
	private Animator comboScoreAnim;
	private Material lifeBarMaterial;
	/// <summary>
	/// Last nonzero total that triggered a pop, so sending the same value again does not replay the
	/// animation.
	/// </summary>
	private int curTotalScore;
	private bool bComboScoreShowing = false;
	
	// Use this for initialization
	void Start () {
        totalScoreMesh = totalScore.GetComponent<TextMesh>();
        comboScoreMesh = comboScore.GetComponent<TextMesh>();
		totalScoreAnim = totalScore.GetComponent<Animator>();
		comboScoreAnim = comboScore.GetComponent<Animator>();
		lifeBarMaterial = lifeBar.GetComponent<Renderer>().material;
	}
	
    public void updateComboScore(int comboScore) {
		// The panel appears once the combo reaches 10 and hides only when it returns to 0. For
		// example, 5 shows nothing, while 10 shows "10" at font size 120.
		if (comboScore >= 10 && !bComboScoreShowing) {
			bComboScoreShowing = true;
			comboScoreBG.playAppearAnim();
		} else if (comboScore == 0 && bComboScoreShowing) {
			hideComboScore();
		}
		if (bComboScoreShowing) {
	        // Larger numbers get smaller fonts: 99 uses 120, 100 uses 110, 1000 uses 85, and 10000
	        // or more uses 70.
	        if (comboScore >= 10000)
	            comboScoreMesh.fontSize = 70;
	        else if (comboScore >= 1000)
	            comboScoreMesh.fontSize = 85;
	        else if (comboScore >= 100)
	            comboScoreMesh.fontSize = 110;
	        else
	            comboScoreMesh.fontSize = 120;
			// Shakes only on exactly 200, so a combo that jumps past 200 never shakes.
			if (comboScore == 200)
				comboScoreBG.playShakeAnim();
	        comboScoreMesh.text = comboScore.ToString();
			if (comboScore != 0) {
				// Back-to-back updates alternate between the two update states.
				if (comboScoreAnim.GetCurrentAnimatorStateInfo(0).IsName("ComboScoreUpdateAnim"))
					comboScoreAnim.Play("ComboScoreUpdateAnim2");
				else
					comboScoreAnim.Play("ComboScoreUpdateAnim");
			}
		}
    }
	
    public void updateTotalScore(int totalScore) {
        if (totalScore >= 10000)
            totalScoreMesh.fontSize = 55;
        else if (totalScore >= 1000)
            totalScoreMesh.fontSize = 70;
        else
            totalScoreMesh.fontSize = 80;
        totalScoreMesh.text = totalScore.ToString();
		// The text always refreshes, but the pop plays only for a changed, nonzero value, so a
		// reset to 0 updates without animating.
		if (curTotalScore != totalScore && totalScore != 0) {
			curTotalScore = totalScore;
			if (totalScoreAnim.GetCurrentAnimatorStateInfo(0).IsName("TotalScoreUpdateAnim"))
				totalScoreAnim.Play("TotalScoreUpdateAnim2");
			else
				totalScoreAnim.Play("TotalScoreUpdateAnim");
		}
    }

	public void updateCheckpoint(int curScore, int checkpoint) {
		// InverseLerp gives 1 at score 0 and 0 at the checkpoint, clamped to that range. For
		// example, checkpoint 1000 and score 250 give 0.75. The 0.005 floor keeps the cutoff above
		// zero at or past the checkpoint.
		float lifePercent = Mathf.Max(0.005f, Mathf.InverseLerp(checkpoint, 0, curScore));
		lifeBarMaterial.SetFloat("_Cutoff", lifePercent);
	}
	
    public void hideComboScore() {
		// Repeated calls do nothing, so the disappear animation plays once per showing.
		if (bComboScoreShowing) {
			bComboScoreShowing = false;
			comboScoreBG.playDisappearAnim();
		}
    }
	
	public void showTotalScore() {
		totalScoreBG.playAppearAnim();
	}
	
	public void hideTotalScore() {
		totalScoreBG.playDisappearAnim();
	}
}
