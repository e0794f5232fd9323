using UnityEngine;

/// <summary>
/// End screen: the text for how the round ended, then score and best with the store buttons; a
/// click once it shows hides it all and returns to the title.
/// </summary>
public class ELHHandler : MonoBehaviour
{
	public Animator endText;
	public TextMesh scoreText;
	public TextMesh bestText;
	public ScoreBarHandler scoreBar;
	public BestBarHandler bestBar;
	public NCStoreHandler storeButton;
	public RestoreHandler restoreButton;
	private MainCharHandler mainCharHandler;
	private bool bShowing;
	void Start ()
	{
		mainCharHandler = GetComponent<MainCharHandler>();
	}

	void Update ()
	{
		if(bShowing && Input.GetMouseButtonDown(0))
		{
			bShowing = false;
			endText.Play ("NCTimeUpInvisible");
			scoreBar.playAnimInvisible();
			bestBar.playAnimInvisible();
			storeButton.playButtonDisappear();
			restoreButton.playButtonDisappear();
			MainCharHandler.bELH = false;
			mainCharHandler.restartGameTransition();
		}
	}

	public void playGameOver()
	{
		endText.Play ("NCGameOver");
	}

	public void playTimeUp()
	{
		endText.Play ("NCTimeUp");
	}

	public void showELH(int highScore, int score)
	{
		scoreText.text = score.ToString();
		bestText.text = highScore.ToString();
		scoreBar.playAnimAppear();
		storeButton.playButtonAppear();
		bShowing = true;
	}
}
