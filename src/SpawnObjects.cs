/*
 * Runs the timed item-spawning loop of a round and its difficulty ramp. setGameOver(false) starts
 * a round after startGameDelay; spawnObjectDelay waits, then calls spawnObject, which picks a good
 * item, bad item or coin, starts its animation, works out the next delay and schedules
 * spawnObjectDelay again until game over. Each good item advances the time bar, and reaching
 * timerLimit outside a pour ends the round. checkpointReached, setSpawnCoin and setGoodItemPour
 * change later spawns through shared flags, and setGameOver(true) returns every difficulty value
 * to its base.
 */
using UnityEngine;
using System.Collections;

public class SpawnObjects : MonoBehaviour {

	// Public variables.
	public GameObject goodItem;
	public GameObject badItem;
	public GameObject coin;
	public GameObject timer;
	public NomsHandler nomsHandler;
	public TimeBarHandler timeBar;
	public MeshRenderer timeBarMesh;
	public CameraAnimHandler gameCamera;

	// Private variables.
	MainCharHandler mainCharHandler;
	MainCharAnim animHandler;
	Material timeBarMaterial;
	/// <summary>
	/// Ring of 100 spawned item references; itemCount wraps to 0 and overwrites the oldest slot.
	/// </summary>
	GameObject[] items;
	bool bGameOver = true;
	int curTimer;
	int timerLimit;
	int itemCount;
	/// <summary>
	/// Spawns since the last bad item; incremented before each choice and cleared by spawnBadItem.
	/// </summary>
	int badItemCount;
	int checkpointNo;
	float startGameDelay = 1.5f;
	int pourCount;
	int pourAmount = 50;
	bool bStartGameDelay = false;
	string curItem;
	bool bFirstItem = true;
	/// <summary>
	/// Gates the spawns 2–4 bad-item rule; set by each good item or coin.
	/// </summary>
	bool bDoubleBadItem = false;
	bool bSpawnCoin = false;
	bool bCheckpointSpawnDelay = false;
	bool bTimeOut = false;
	bool bGoodItemPour = false;
	float itemSpawnDelayBase = 0.3f;
	float itemSpawnDelayCur;
	float itemSpawnDelayDecrease = 0.02f;
	float itemSpawnDelayMin = 0.1f;
	int badItem24Base = 4;
	int badItem24Max = 10;
	int badItem24Cur;
	int badItem24Increase = 1;
	int badItem710Base = 4;
	int badItem710Max = 40;
	int badItem710Cur;
	int badItem710Increase = 4;
	int doubleSpawnBase = 4;
	int doubleSpawnMax = 20;
	int doubleSpawnCur;
	int doubleSpawnIncrease = 2;
	int badItemSpawnMin = 12;
	/// <summary>
	/// Speed of the previous item's animation, reused after a bad item and early in a streak.
	/// </summary>
	float prevAnimSpeed;
	// Use this for initialization
	void Start () {
		mainCharHandler = GetComponent<MainCharHandler>();
		animHandler = GetComponent<MainCharAnim>();

		timeBarMaterial = timeBarMesh.GetComponent<Renderer>().material;
		itemSpawnDelayCur = itemSpawnDelayBase;
		badItem24Cur = badItem24Base;
		badItem710Cur = badItem710Base;
		doubleSpawnCur = doubleSpawnBase;

		items = new GameObject[100];
	}
	
	public void setGameOver (bool setting) {
		bGameOver = setting;
		if (bGameOver == false) {
			// bStartGameDelay stops a second spawn loop from starting while one is already
			// running.
			if (bStartGameDelay == false) {
				resetTimer();
				bStartGameDelay = true;
				nomsHandler.restartGame();
				StartCoroutine(spawnObjectDelay(startGameDelay));
			}
		} else {
			// The game-over animation plays only if a round was started, and is told whether it
			// ended by time-out.
			if (bStartGameDelay == true) {
				nomsHandler.playNomsGameOver(bTimeOut);
			}
			curTimer = 0;
			checkpointNo = 0;
			itemSpawnDelayCur = itemSpawnDelayBase;
			badItem24Cur = badItem24Base;
			badItem710Cur = badItem710Base;
			doubleSpawnCur = doubleSpawnBase;
			bStartGameDelay = false;
			bFirstItem = true;
			bDoubleBadItem = false;
			bSpawnCoin = false;
			bCheckpointSpawnDelay = false;
			bTimeOut = false;
		}
	}

	public void setFirstCheckpoint (int newCheckpoint) {
		// Example: with checkpointNo 0 and newCheckpoint 10, timerLimit is 10 + 5 = 15.
		timerLimit = newCheckpoint + (5 * (checkpointNo + 1));
	}

	public void checkpointReached(int newCheckpoint) {
		// Each checkpoint cuts the spawn delay by 0.02, from 0.3 down to the 0.1 floor after ten
		// checkpoints, and raises the spawns 7–10 bad-item chance by 4, from 4 up to the cap of
		// 40.
		itemSpawnDelayCur -= itemSpawnDelayDecrease;
		itemSpawnDelayCur = Mathf.Max(itemSpawnDelayCur, itemSpawnDelayMin);

		badItem710Cur += badItem710Increase;
		badItem710Cur = Mathf.Min(badItem710Cur, badItem710Max);
		// Tested before checkpointNo increments, so this ramp starts on the third checkpoint and
		// the next one on the fifth.
		if (checkpointNo > 1) {
			badItem24Cur += badItem24Increase;
			badItem24Cur = Mathf.Min(badItem24Cur, badItem24Max);
		}
		if (checkpointNo > 3) {
			doubleSpawnCur += doubleSpawnIncrease;
			doubleSpawnCur = Mathf.Min(doubleSpawnCur, doubleSpawnMax);
		}

		checkpointNo++;
		// Uses the incremented count: at checkpointNo 1 the limit is newCheckpoint + 10.
		timerLimit = newCheckpoint + (5 * (checkpointNo + 1));
		if (!bGoodItemPour) {
			bCheckpointSpawnDelay = true;
		}
		nomsHandler.playNomsRefill ();
		timeBar.playRefillAnim ();
		resetTimer();
	}

	public void resetTimer() {
		// Set to -1 because updateTimer increments first, leaving the timer at 0 with the bar
		// redrawn.
		curTimer = -1;
		updateTimer();
	}
	
	public void setSpawnCoin() {
		bSpawnCoin = true;
	}

	public void setGoodItemPour() {
		bGoodItemPour = true;
		bCheckpointSpawnDelay = true;
	}

	IEnumerator spawnObjectDelay(float delay) {
		yield return new WaitForSeconds (delay);
		// A round that ended during the wait stops the loop here.
		if (bGameOver)
			yield break;
		GetComponent<ScoreHandler> ().showTotalScore ();
		// While bChopsBelch2 is set nothing spawns; the loop retries every second and drops any
		// pending checkpoint pause.
		if (!MainCharAnim.bChopsBelch2) {
			spawnObject ();
		} else {
			bCheckpointSpawnDelay = false;
			StartCoroutine(spawnObjectDelay(1));
		}
	}

	void updateTimer() {
		int pourTimer = timerLimit;
		if (bGoodItemPour) {
			// During a pour the bar scales to pourAmount, and timeout is not checked.
			pourTimer = pourAmount;
		}
		curTimer++;
		// InverseLerp clamps to 0–1, so curTimer 5 of 20 gives 0.25; the 0.005 floor keeps the
		// cutoff above zero.
		float lerpValue = Mathf.Max( 0.005f, Mathf.InverseLerp(0, pourTimer, curTimer) );
		timeBarMaterial.SetFloat ("_Cutoff", lerpValue);

		// Only spawnGoodItem and resetTimer call this, so time runs out after timerLimit good
		// items without a checkpoint reset.
		if (curTimer >= timerLimit && !bGoodItemPour) {
			bTimeOut = true;
			mainCharHandler.setGameOver(true);
			mainCharHandler.playTimeFlash();
			gameCamera.playCameraTime();
			animHandler.playChopsTimeAnim();
		}
	}

	void spawnCoin() {
		items [itemCount] = Instantiate (coin, Vector3.zero, Quaternion.identity);
		curItem = "Coin";
		bDoubleBadItem = true;
		bSpawnCoin = false;

		nomsHandler.playNomsFireCoin();
	}

	void spawnBadItem(string previousItem) {
		items [itemCount] = Instantiate (badItem, Vector3.zero, Quaternion.identity);
		// Restarts the streak that the bad-item rules in spawnObject measure.
		badItemCount = 0;
		curItem = "BadItem";
		if (previousItem == "BadItem") {
			bDoubleBadItem = false;
		}

		nomsHandler.playNomsFireBadItem();
	}

	void spawnGoodItem() {
		items [itemCount] = Instantiate (goodItem, Vector3.zero, Quaternion.identity);
		curItem = "GoodItem";
		bDoubleBadItem = true;
		updateTimer();

		nomsHandler.playNomsFireGoodItem();
	}

	void spawnObject() {
		string prevItem = curItem;
		badItemCount++;

		// The opening items of a round are all good; bFirstItem clears only once badItemCount
		// reaches 4.
		if (!bFirstItem) {
			if (bSpawnCoin) {
				// A coin never directly follows a bad item; a good item spawns instead and the
				// coin stays pending for the next spawn.
				if (prevItem == "BadItem") {
					spawnGoodItem ();
				} else {
					spawnCoin ();
				}
			} else {
				bool bSpawnBadItem = false;

				// If we are pouring good items.
				if (bGoodItemPour) {
					// After 50 counted pour spawns the next one ends the pour, adds the checkpoint
					// pause and sets the timer to -1, so the next good item brings it to 0.
					if (pourCount >= pourAmount) {
						bGoodItemPour = false;
						mainCharHandler.setGoodItemPour();
						bCheckpointSpawnDelay = true;
						pourCount = 0;
						curTimer = -1;
					} else {
						pourCount++;
					}
				} else {
					// Seeded from the item slot, whole seconds of fixed time and the streak, so
					// equal inputs give the same roll; Range(1, 100) yields 1–99.
					Random.seed = (itemCount + 5) * Mathf.FloorToInt(Time.fixedTime) * (badItemCount + 3) * 2;
					int randNo = Random.Range (1, 100);
					// Three rules can pick a bad item: spawns 7–10 with a badItem710Cur chance, a
					// forced one at 12 from the first checkpoint, and spawns 2–4 with a
					// badItem24Cur chance from the third checkpoint while bDoubleBadItem is set.
					if (badItemCount >= 7 && badItemCount <= 10 && randNo <= badItem710Cur) {
						bSpawnBadItem = true;
					} 
					if (checkpointNo >= 1 && badItemCount >= badItemSpawnMin) {
						bSpawnBadItem = true;
					}
					if (checkpointNo >= 3 && badItemCount >= 2 && badItemCount <= 4 && randNo <= badItem24Cur && bDoubleBadItem) {
						bSpawnBadItem = true;
					} 
				}
				if (bSpawnBadItem) {
					spawnBadItem (prevItem);
				} else {
					spawnGoodItem ();
				}
			}
		} else {
			spawnGoodItem ();
		}

		if (badItemCount >= 4) {
			bFirstItem = false;
		}
		
		Random.seed = (itemCount + 5) * Mathf.FloorToInt(Time.fixedTime) * 3;
		Animator newItemAnim = items [itemCount].GetComponent<Animator>();
		// Pour items run at double speed; otherwise the previous speed carries over after a bad
		// item or while the streak is below 5, bad items and coins run at 1, and other good items
		// get 1.0, 1.1 or 1.2.
		if (bGoodItemPour) {
			newItemAnim.speed = 2f;
		} else if (prevItem == "BadItem" || (badItemCount < 5 && prevAnimSpeed != 0)) {
			newItemAnim.speed = prevAnimSpeed;
		} else if (curItem == "BadItem" || curItem == "Coin") {
			newItemAnim.speed = 1f;
		}else {
			newItemAnim.speed = Random.Range(0, 3) * 0.1f + 1.0f;
		}
		prevAnimSpeed = newItemAnim.speed;

		// Yields 1–98: bad items split into roughly even thirds across Curve1–3, good items use
		// Curve1 above 75, Curve2 above 50 and Curve3 otherwise, and coins have one clip.
		int animCurve = Random.Range (1, 99);
		int curve = 3;
		if (curItem == "BadItem") {
			if (animCurve >= 66)
				curve = 1;
			else if (animCurve >= 33)
				curve = 2;
		
			newItemAnim.Play (curItem + "Curve" + curve.ToString ());
		} else if (curItem == "GoodItem") {
			if (animCurve > 75)
				curve = 1;
			else if (animCurve > 50)
				curve = 2;

			newItemAnim.Play (curItem + "Curve" + curve.ToString ());
		} else {
			newItemAnim.Play (curItem + "Curve");
		}
		float itemSpawnDelay = itemSpawnDelayCur;
		if (bGoodItemPour) {
			// A pour normally spawns every 0.09 seconds; a pending checkpoint pause instead adds
			// 1.5 seconds to the current delay.
			if (bCheckpointSpawnDelay) {
				itemSpawnDelay += 1.5f;
				nomsHandler.playNomsRefill();
			} else {
				itemSpawnDelay = itemSpawnDelayBase * 0.3f;
			}
			bCheckpointSpawnDelay = false;
		} else {
			// && binds before ||: every tenth slot adds time when Range(100, 200) gives 100–120,
			// about 21 percent, and a coin always does; the addition is the current delay plus
			// 0.01–0.04.
			if (itemCount % 10 == 0 && Random.Range (100, 200) <= 120 || curItem == "Coin") {
				// random delay increase
				itemSpawnDelay += (Random.Range(1, 5) * 0.01f + itemSpawnDelayCur);
			}
			if (bCheckpointSpawnDelay) {
				bCheckpointSpawnDelay = false;
				itemSpawnDelay += 1.5f;
			}
		}

		itemCount++;
		// Wraps to match the 100-slot items array.
		if (itemCount == 100) {
			itemCount = 0;
		}

		if (!bGameOver) {
			StartCoroutine(spawnObjectDelay(itemSpawnDelay));
		}
	}
}
