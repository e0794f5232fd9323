/*
 * Runs a round of the game: Update sends input to the start handler while the game is over and to
 * mouth open and close while it runs, unless the static bELH lock is set. Item collisions decide
 * whether an item is eaten, bumped away or splatted, and eats feed updateScore, which drives
 * checkpoints, the pour phase, high scores and achievements. Ending a run saves data and shows the
 * end screen two seconds later.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using ChartboostSDK;
using UnityEngine.Advertisements;

public class MainCharHandler : MonoBehaviour
{
	[HideInInspector]
	public bool bGameOver = true;
	public BGTransitionAnimHandler bgHandler;
	public ExplodeFlashAnimHandler explodeFlash;
	public BGAudioHandler bgAudioHandler;
	public BombMissIconHandler[] bombMissIcon = new BombMissIconHandler[3];
	public ChopsShadowHandler shadowHandler;
	public ItemAudioHandler itemAudioHandler;
	public int checkpointAmount = 10;
	public int checkpointIncrease = 10;
	public int pourItemLimit = 200;
	public float penaltyTimeLength = 1.0f;
	public AudioClip sfxLevelUpBurp;
	public AudioClip sfxOpenMouth;
	public AudioClip sfxCloseMouth;
	public AudioClip sfxEatBadItem;
	public AudioClip sfxEatLastBadItem;
	public AudioClip sfxEatCoin;
	[HideInInspector]
	public static bool bELH = false;
	private MainCharAnim animHandler;
	private ScoreHandler scoreHandler;
	private SpawnObjects spawnObjects;
	private MyLootsieTester myLootsieTester;
	private SocialHandler socialHandler;
	private ELHHandler elhHandler;
	private AudioSource audioSource;
	private BinaryFormatter binaryFormatter;
	private bool bMouthOpen;
	/// <summary>
	/// Set by a bad item and cleared by runPenaltyTimer after penaltyTimeLength seconds; while set,
	/// no item is eaten and the mouth animations and sounds are skipped.
	/// </summary>
	private bool bMouthPenalty;
	/// <summary>
	/// Set once the combo reaches pourItemLimit; only setGoodItemPour clears it in this class,
	/// startGame does not.
	/// </summary>
	private bool bGoodItemPour;
	/// <summary>
	/// Number of checkpoint eats needed for the next checkpoint; curScore counts toward it and
	/// restarts at zero each time it is reached.
	/// </summary>
	private int checkpoint;
	private int totalScore;
	private int comboScore;
	private int coinCombo1 = 50;
	private int coinCombo2 = 100;
	private int coinCombo3 = 300;
	private int badItemsEaten;	
	private int deathAdCount;
	private int curScore;
	private int checkpointCount;
	private int totalGoodItems;
	private int eatGoodItemSound;
	private string goodItemName = "GoodItem";
	private string badItemName = "BadItem";
	private string coinName = "Coin";
	private string gameDataFilePath;
	private int highScore;
	private int highCombo;
	private bool bTitleScreen;
	private bool bEditor;

	// Use this for initialization
	void Awake ()
	{
		Application.targetFrameRate = 60;
		socialHandler = GetComponent<SocialHandler>();

		// Set before the formatter is built so Mono's serializer works by reflection instead of
		// generated code.
		System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
		binaryFormatter = new BinaryFormatter();
		binaryFormatter.Binder = new GameDataBinder();
		gameDataFilePath = Application.persistentDataPath + "/gameData.dat";
		loadData ();
	}

	// Use this for initialization
	void Start ()
	{
		Chartboost.cacheInterstitial(CBLocation.Default);
		if(Advertisement.isSupported)
		{
			Advertisement.debugMode = false;
		}
		else
		{
			print ("Unity ads not supported");
		}
		
		bMouthOpen = false;
		bMouthPenalty = false;
		bELH = false;
		
		animHandler = GetComponent<MainCharAnim>();
		scoreHandler = GetComponent<ScoreHandler>();
		spawnObjects = GetComponent<SpawnObjects>();
		myLootsieTester = GetComponent<MyLootsieTester>();
		elhHandler = GetComponent<ELHHandler>();
		
		audioSource = GetComponent<AudioSource>();
		audioSource.loop = false;
		
		bGameOver = true;
		spawnObjects.setGameOver(true);
		animHandler.setGameOver(true);

		// Taps only start a game once this delay sets bTitleScreen after two seconds.
		StartCoroutine(startGameDelay());
	}

	IEnumerator startGameDelay()
	{
		yield return new WaitForSeconds(2.0f);
		bTitleScreen = true;
	}

	// Update is called once per frame
	void Update ()
	{
		if(!bELH)
		{
			if(bGameOver)
			{
				startGameHandler();
			}
			else
			{
				mouthTouchHandler();
			}
		}
	}

	private void startGameHandler()
	{
		if(bTitleScreen)
		{
			// Exactly one touch in its Began phase starts the game; any other touch count falls
			// through to the mouse checks, and a mouse release here closes the mouth.
			if(Input.touchCount == 1 && !bEditor)
			{
				Touch touch = Input.GetTouch (0);
				if (touch.phase == TouchPhase.Began)
				{
					startGame();
				}
			}
			else if(Input.GetMouseButtonDown(0))
			{
				startGame();
			}
			else if(Input.GetMouseButtonUp(0))
			{
				closeMouth();
			}
		}
	}

	/// <summary>
	/// Resets the per-run counters and their displays, then calls setGameOver(false), which
	/// releases the spawner and animator. totalGoodItems, checkpointCount and deathAdCount carry
	/// over between runs.
	/// </summary>
	private void startGame()
	{
		bTitleScreen = false;
		bMouthOpen = false;
		bMouthPenalty = false;
		bELH = false;
		totalScore = 0;
		scoreHandler.updateTotalScore(totalScore);
		comboScore = 0;
		scoreHandler.updateComboScore (comboScore);
		curScore = 0;
		checkpoint = checkpointAmount;
		scoreHandler.updateCheckpoint(curScore, checkpoint);
		spawnObjects.setFirstCheckpoint(checkpoint);
		badItemsEaten = 0;
		animHandler.setBadItemsEaten(badItemsEaten);
		setGameOver(false);
		bombMissIcon[0].playBombMissHidden();
		bombMissIcon[1].playBombMissHidden();
		bombMissIcon[2].playBombMissHidden();
		animHandler.playAnim ("ChopsClosed");
		bgHandler.playBgSceneTransition();
		bgAudioHandler.setGameStarted(true);
		
		TrackFlurryEvent.instance.TrackEvent ("Started Gameplay");
		
		if(!NCStoreHandler.bAdsRemoved)
		{
			Chartboost.cacheInterstitial (CBLocation.Default);
		}
	}

	/// <summary>
	/// After two seconds hides the miss icons and scores and opens the end screen. Ads are skipped
	/// when removed or when Chartboost reports interstitials will not show; otherwise every third
	/// death that gets this far shows one, e.g. deathAdCount 2 becomes 3, resets to 0 and shows it.
	/// </summary>
	IEnumerator showELHDelay()
	{
		yield return new WaitForSeconds(2.0f);
		bombMissIcon[0].playBombMissDisappear();
		bombMissIcon[1].playBombMissDisappear();
		bombMissIcon[2].playBombMissDisappear();
		scoreHandler.hideComboScore();
		scoreHandler.hideTotalScore();
		elhHandler.showELH (highScore, totalScore);
		
		if(NCStoreHandler.bAdsRemoved || !ChartboostManager.WillInterstitialsShow())
		{
			yield break;
		}
		deathAdCount ++;
		if(deathAdCount >= 3)
		{
			deathAdCount = 0;
			if(Advertisement.isInitialized)
			{
				if(Advertisement.IsReady ())
				{
					ShowOptions	options = new ShowOptions();
					options.resultCallback = HandleShowResult;
					Chartboost.showInterstitial (CBLocation.Default);
				}
				else
				{
					Chartboost.showInterstitial (CBLocation.Default);
				}
			}
			else
			{
				Chartboost.showInterstitial (CBLocation.Default);
			}
		}
	}

	void HandleShowResult (ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log ("Ad watched.");
			break;
		case ShowResult.Skipped:
			Debug.Log ("Ad skipped.");
			break;
		case ShowResult.Failed:
			Debug.Log ("Ad failed.");
			break;
		}
	}

	/// <summary>
	/// On true this locks input through bELH, saves, and picks the game-over screen when three bad
	/// items were eaten and the time-up screen otherwise, then starts the delayed end screen.
	/// </summary>
	public void setGameOver(bool setting)
	{
		bGameOver = setting;
		spawnObjects.setGameOver(setting);
		animHandler.setGameOver(setting);
		if(bGameOver)
		{
			bELH = true;
			saveData();
			if(badItemsEaten == 3)
			{
				elhHandler.playGameOver();
			}
			else
			{
				elhHandler.playTimeUp();
			}
			StartCoroutine(showELHDelay());
		}
	}

	/// <summary>
	/// bGameOver stays true here, so after the two-second delay the next tap goes through startGame
	/// again.
	/// </summary>
	public void restartGameTransition()
	{
		bgHandler.playBgSceneTransition();
		bgAudioHandler.setGameStarted(false);
		StartCoroutine(startGameDelay());
	}

	public void setGoodItemPour()
	{
		bGoodItemPour = false;
	}

	/// <summary>
	/// Example with checkpointAmount 10 and checkpointIncrease 10: the tenth eat resets curScore to
	/// 0 and sets the next target to 20.
	/// </summary>
	private void updateCheckpoint()
	{
		curScore = 0;
		checkpoint = checkpoint + checkpointIncrease;
		checkpointCount++;
		bgHandler.playBgTransition();
		spawnObjects.checkpointReached(checkpoint);
		animHandler.playAnim ("ChopsBelch");
		audioSource.clip = sfxLevelUpBurp;
		audioSource.Play();
	}

	private void updateScore()
	{
		// During a pour, progress only counts if curScore is already above zero, and the pour's
		// own updateCheckpoint sets it to zero, so the checkpoint bar stays at 0 until
		// setGoodItemPour clears the flag.
		if(!bGoodItemPour || (bGoodItemPour && curScore < checkpoint && curScore > 0))
		{
			curScore++;
			if(curScore == checkpoint)
			{
				updateCheckpoint();
			}
			scoreHandler.updateCheckpoint(curScore, checkpoint);
		}
		totalScore++;
		scoreHandler.updateTotalScore(totalScore);
		comboScore++;
		// Because the combo rises by exactly one per eat, the pour starts on the eat that reaches
		// pourItemLimit (200 by default) and forces a checkpoint at once; a bad item or splat
		// resets the combo to 0.
		if(comboScore == pourItemLimit && !bGoodItemPour)
		{
			print ("GOOD ITEM POUR");
			bGoodItemPour = true;
			spawnObjects.setGoodItemPour();
			explodeFlash.playPourFlash();
			updateCheckpoint();
		}
		scoreHandler.updateComboScore(comboScore);
		totalGoodItems++;

		if(totalScore > highScore)
		{
			highScore = totalScore;
		}
		if(comboScore > highCombo)
		{
			highCombo = comboScore;
		}
		
		// These checks run on every eat, so a threshold already passed is requested again each
		// time.
		if(totalGoodItems >= 500)
		{
			socialHandler.unlockAchievement ("500total");
		}
		if(totalGoodItems >= 1000)
		{
			socialHandler.unlockAchievement ("1000total");
		}
		if(totalGoodItems >= 2500)
		{
			socialHandler.unlockAchievement ("2500total");
		}
		if(totalGoodItems >= 5000)
		{
			socialHandler.unlockAchievement ("5000total");
		}
		if(totalGoodItems >= 10000)
		{
			socialHandler.unlockAchievement ("10000total");
		}
		
		if(comboScore >= 100)
		{
			socialHandler.unlockAchievement ("100combo");
		}
		if(comboScore >= 200)
		{
			socialHandler.unlockAchievement ("200combo");
		}
		if(comboScore >= 400)
		{
			socialHandler.unlockAchievement ("400combo");
		}
	}

	public void playTimeFlash()
	{
		explodeFlash.playTimeFlash();
	}

	/// <summary>
	/// Sends the high values to the leaderboards, then File.Create replaces any earlier save with
	/// the four current fields.
	/// </summary>
	public void saveData()
	{
		socialHandler.setLeaderboards(highScore, highCombo);
		
		GameData gameData = new GameData ();
		gameData.highScore = highScore;
		gameData.highCombo = highCombo;
		gameData.totalGoodItems = totalGoodItems;
		gameData.bAdsRemoved = NCStoreHandler.bAdsRemoved;
		FileStream gameDataFile = File.Create (gameDataFilePath);
		binaryFormatter.Serialize(gameDataFile, gameData);
		gameDataFile.Close();
	}
	
	private void loadData()
	{
		if(File.Exists (gameDataFilePath))
		{
			FileStream gameDataFile = File.Open(gameDataFilePath, FileMode.Open);
			GameData gameData;
			// A corrupt file or one holding an unexpected type is not loaded, and the binder
			// rejects any other type.
			try
			{
				gameData = (GameData)binaryFormatter.Deserialize(gameDataFile);
			}
			catch(SerializationException e)
			{
				gameDataFile.Close();
				print ("Save data not loaded: " + e.Message);
				return;
			}
			highScore = gameData.highScore;
			highCombo = gameData.highCombo;
			totalGoodItems = gameData.totalGoodItems;
			NCStoreHandler.bAdsRemoved = gameData.bAdsRemoved;
			gameDataFile.Close();
			
			// Achievements are requested again from the loaded totals; the combo ones use the best
			// saved combo.
			if(totalGoodItems >= 500)
			{
				socialHandler.unlockAchievement ("500total");
			}
			if(totalGoodItems >= 1000)
			{
				socialHandler.unlockAchievement ("1000total");
			}
			if(totalGoodItems >= 2500)
			{
				socialHandler.unlockAchievement ("2500total");
			}
			if(totalGoodItems >= 5000)
			{
				socialHandler.unlockAchievement ("5000total");
			}
			if(totalGoodItems >= 10000)
			{
				socialHandler.unlockAchievement ("10000total");
			}
			
			if(highCombo >= 100)
			{
				socialHandler.unlockAchievement ("100combo");
			}
			if(highCombo >= 200)
			{
				socialHandler.unlockAchievement ("200combo");
			}
			if(highCombo >= 400)
			{
				socialHandler.unlockAchievement ("400combo");
			}
		}
	}

	private void mouthTouchHandler()
	{
		if(Input.touchCount == 1 && !bEditor)
		{
			Touch touch = Input.GetTouch (0);
			if (touch.phase == TouchPhase.Began)
			{
				openMouth();
			}
			else if (touch.phase == TouchPhase.Ended)
			{
				closeMouth();
			}
		}
		else if(Input.GetMouseButtonDown(0))
		{
			openMouth();
		}
		else if(Input.GetMouseButtonUp(0))
		{
			closeMouth();
		}
	}

	private void openMouth()
	{
		// The animation and sound play only on a closed-to-open change outside a penalty, but the
		// flag is set regardless, so a press held through a penalty counts as open once it ends.
		if(!bMouthPenalty && !bMouthOpen)
		{
			animHandler.playAnim ("ChopsQuickOpen");
			audioSource.clip = sfxOpenMouth;
			audioSource.Play();
		}
		bMouthOpen = true;
		animHandler.setMouthOpen (bMouthOpen);
	}

	private void closeMouth()
	{
		if(!bMouthPenalty && bMouthOpen)
		{
			animHandler.playAnim ("ChopsQuickClose");
			audioSource.clip = sfxCloseMouth;
			audioSource.Play();
		}
		bMouthOpen = false;
		animHandler.setMouthOpen (bMouthOpen);
	}

	private void eatGoodItem()
	{
		if(!bGameOver)
		{
			updateScore();
			animHandler.playEatGoodItemAnim();
			// updateScore has already run, so the pitch rise is curScore*0.25/checkpoint after the
			// increment: with checkpoint 10 and curScore 5 the pitch is 1.125, and reaching a
			// checkpoint resets curScore to 0, bringing it back to 1.0.
			itemAudioHandler.playEatGoodItem (eatGoodItemSound, curScore*(0.25f/checkpoint));
			// The index advances even when ItemAudioHandler skipped the sound because its source
			// was busy.
			eatGoodItemSound++;
			if(eatGoodItemSound == 4)
			{
				eatGoodItemSound = 0;
			}
		}
	}

	IEnumerator runPenaltyTimer()
	{
		yield return new WaitForSeconds(penaltyTimeLength);
		bMouthPenalty = false;
	}

	private void eatBadItem()
	{
		if(!bMouthPenalty && !bGameOver)
		{
			comboScore = 0;
			scoreHandler.updateComboScore(comboScore);
			bMouthPenalty = true;
			StartCoroutine(runPenaltyTimer());
			explodeFlash.playBombExplodeAnim();
			// The icon is picked before the count rises, so the first three bad items light icons
			// 0, 1 and 2; the third also explodes the character and ends the run.
			bombMissIcon[badItemsEaten].playBombMissAppear();
			shadowHandler.playChopsShadowBombHit();
			badItemsEaten++;
			animHandler.setBadItemsEaten(badItemsEaten);
			if(badItemsEaten == 1 || badItemsEaten == 2)
			{
				animHandler.playAnim ("ChopsNomBadItem");
				audioSource.clip = sfxEatBadItem;
				audioSource.Play();
			}
			else
			{
				animHandler.createChopsExplosion();
				audioSource.clip = sfxEatLastBadItem;
				audioSource.Play();
				setGameOver(true);
			}
		}
	}

	private void eatCoin()
	{
		if(!bGameOver)
		{
			updateScore();
			animHandler.playAnim ("ChopsNomCoin");
			// Only the highest reached tier is reported: a combo of 150 sends "100combo".
			if(comboScore >= coinCombo3)
			{
				myLootsieTester.setAchievement ("300combo");
			}
			else if(comboScore >= coinCombo2)
			{
				myLootsieTester.setAchievement ("100combo");
			}
			else if(comboScore >= coinCombo1)
			{
				myLootsieTester.setAchievement ("50combo");
			}
			explodeFlash.playCoinFlashAnim();
			audioSource.clip = sfxEatCoin;
			audioSource.Play();
		}
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		GameObject item = other.gameObject;
		// Stripping the "(...)" suffix lets spawned clones such as "BadItem(Clone)" match the base
		// names.
		string itemName = stripObjectName(item.name);
		if(itemName == goodItemName || itemName == badItemName || itemName == coinName)
		{
			// bCollided makes each item count once even if it touches again before it is
			// destroyed.
			if(!item.GetComponent<ItemHandler>().bCollided)
			{
				item.GetComponent<ItemHandler>().bCollided = true;
				GameObject itemAnim = item.transform.parent.gameObject;
				// While belching, coins are eaten whatever the mouth state; other items fall to
				// the checks below.
				if(animHandler.bChopsBelch && itemName == coinName)
				{
					eatCoin();
					Destroy (itemAnim);
				}
				else if(bMouthOpen && !bMouthPenalty)
				{
					
					if(itemName == goodItemName)
					{
						eatGoodItem();
					}
					else if(itemName == badItemName)
					{
						eatBadItem();
					}
					else if(itemName == coinName)
					{
						eatCoin();
					}
					Destroy (itemAnim);
				}
				else
				{
					// A missed item loses its parent's Animator and its collider and falls under
					// gravity; bad items and coins are knocked left and play their Destroy
					// animation, while a good item splats and resets the combo.
					Destroy (itemAnim.GetComponent<Animator>());
					Destroy (item.GetComponent<CircleCollider2D>());
					Rigidbody2D rb = item.GetComponent<Rigidbody2D>();
					rb.mass = 1.0f;
					rb.gravityScale = 1.0f;
					if(itemName == badItemName || itemName == coinName)
					{
						rb.AddForce(new Vector2(-10, 0), ForceMode2D.Impulse);
						animHandler.createBadItemBump(item.transform.position);
						itemAudioHandler.playItemBump();
						item.GetComponent<Animator>().Play (itemName + "Destroy");
						if(!bMouthPenalty)
						{
							animHandler.playAnim ("ChopsBadItemBump");
						}
					}
					else if(itemName == goodItemName)
					{
						itemAnim.transform.localRotation = Quaternion.Euler(0, 0, 0);
						item.transform.localRotation = Quaternion.Euler(0 ,0, 0);
						item.GetComponent<Animator>().Play ("GoodItemSplat");
						itemAudioHandler.playGoodItemSplat();
						comboScore = 0;
						scoreHandler.updateComboScore(comboScore);
						if(!bMouthPenalty)
						{
							animHandler.playHitByGoodItem();
						}
					}
				}
			}
		}
	}

	private string stripObjectName(string objName)
	{
		// Returns the text before the first "(": "GoodItem(Clone)" gives "GoodItem", a name
		// without "(" comes back whole, and "GoodItem (1)" gives "GoodItem " with a trailing
		// space, matching no item name.
		for (int i = 0; i < objName.Length; i ++)
		{
			if(objName[i].ToString() == "(")
			{
				return objName.Substring(0, i);
			}
		}
		return objName;
	}
}

// Only lets the save file resolve to the game data type.
class GameDataBinder : SerializationBinder
{
	public override System.Type BindToType(string assemblyName, string typeName)
	{
		// Only the full type name is compared; the assembly name is ignored, and anything else
		// makes deserialization fail with a SerializationException.
		if(typeName == typeof(GameData).FullName)
		{
			return typeof(GameData);
		}
		throw new SerializationException("Unexpected type in save data: " + typeName);
	}
}
