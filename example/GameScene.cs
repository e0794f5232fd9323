using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part: builds the game's one scene as the editor would (objects, components, the
/// references set in the inspector, prefabs, placeholder sounds and the clip events), then plays
/// input commands on it.
/// </summary>
public class GameScene
{
	private static readonly string[] clipEvents =
	{
		"ChopsNom ChopsNom2 ChopsNomCoin ChopsSplat1 ChopsSplat2 ChopsSplat3 ChopsBadItemBump ChopsBadItemStun: chopsNomAnimCompleted",
		"ChopsBelch: setSpawnCoin chopsNomAnimCompleted",
		"ChopsQuickOpen: chopsQuickOpenAnimCompleted",
		"ChopsQuickClose: chopsQuickCloseAnimCompleted",
		"ChopsNomBadItem: chopsNomBadItemCompleted",
		"ChopsClosed: playEyeBlinkSound",
		"ChopsExplosion: chopsExplosionCompleted",
		"GoodItemDestroy BadItemDestroy CoinDestroy GoodItemSplat: animCompletedDestroy",
		"NomsFire NomsFire2 NomsFire3 NomsFire4 NomsRefill: nomsFireCompleted",
		"NomsTime: nomsTimeCompleted",
		"NCBombExplodeFlash: bombExplodeAnimCompleted",
		"NCTimeUp: mainAnimCompleted",
		"ELHScoreBar: appearAnimCompleted",
		"NCButtonAppear: buttonAppearCompleted",
		"NCButtonVisible: showNextButton",
		"NCButtonDisappear: buttonDisappearCompleted",
		"NCButtonAdsIconDepressed NCButtonRestoreIconDepressed NCButtonAchievementsIconDepressed NCButtonLeaderboardsIconDepressed NCButtonLootsieAchievementsIconDepressed NCButtonLootsieRewardsIconDepressed: iconDepressedCompleted"
	};
	private static readonly Type anim = typeof(Animator), audio = typeof(AudioSource), text = typeof(TextMesh), mesh = typeof(MeshRenderer), sprite = typeof(SpriteRenderer);
	public readonly GameObject character;

	public GameScene(string dataPath)
	{
		Engine.Reset();
		Application.persistentDataPath = dataPath;
		Animator.clipEvents = clipEvents.Select(e => e.Split(':')).SelectMany(e => e[0].Split(' ').Select(state => (state, methods: e[1].Trim().Split(' ')))).ToDictionary(e => e.state, e => e.methods);

		character = Make("Character", typeof(MainCharHandler), typeof(MainCharAnim), typeof(ScoreHandler), typeof(SpawnObjects), typeof(SocialHandler), typeof(MyLootsieTester), typeof(ELHHandler), anim, audio, sprite);
		character.GetComponent<Animator>().Play("ChopsClosed");
		MainCharHandler main = character.GetComponent<MainCharHandler>();
		CameraAnimHandler gameCamera = Add<CameraAnimHandler>("Camera", anim);
		main.bgHandler = Add<BGTransitionAnimHandler>("BG", anim);
		main.explodeFlash = Add<ExplodeFlashAnimHandler>("ExplodeFlash", anim);
		main.explodeFlash.gameCamera = gameCamera;
		main.bgAudioHandler = Add<BGAudioHandler>("BGAudio", audio);
		for (int i = 0; i < 3; i++)
			main.bombMissIcon[i] = Add<BombMissIconHandler>("BombMiss" + (i + 1), anim);
		main.shadowHandler = Add<ChopsShadowHandler>("ChopsShadow", anim);
		main.itemAudioHandler = Add<ItemAudioHandler>("ItemAudio", audio);

		MainCharAnim charAnim = character.GetComponent<MainCharAnim>();
		charAnim.chopsExplosion = Prefab(Make("ChopsExplosion", typeof(ChopsExplosion), anim, sprite));
		charAnim.chopsExplosion.GetComponent<Animator>().Play("ChopsExplosion");
		charAnim.badItemBump = Prefab(Make("BadItemBump", anim, sprite));

		ScoreHandler score = character.GetComponent<ScoreHandler>();
		score.totalScore = Make("TotalScore", text, mesh, anim);
		score.comboScore = Make("ComboScore", text, mesh, anim);
		score.lifeBar = Make("LifeBar", mesh);
		score.comboScoreBG = Add<ComboScoreBGAnimHandler>("ComboScoreBG", anim);
		score.totalScoreBG = Add<TotalScoreBGAnimHandler>("TotalScoreBG", anim);

		SpawnObjects spawn = character.GetComponent<SpawnObjects>();
		spawn.goodItem = Item("GoodItem");
		spawn.badItem = Item("BadItem");
		spawn.coin = Item("Coin");
		spawn.timer = Make("Timer");
		spawn.nomsHandler = Add<NomsHandler>("Noms", anim, audio);
		spawn.nomsHandler.nomsBacking = Add<NomsBackingHandler>("NomsBacking", anim);
		spawn.timeBar = Add<TimeBarHandler>("TimeBar", anim, mesh);
		spawn.timeBarMesh = spawn.timeBar.GetComponent<MeshRenderer>();
		spawn.gameCamera = gameCamera;

		ELHHandler elh = character.GetComponent<ELHHandler>();
		elh.endText = Make("NCTimeUp", typeof(ELHTextHandler), anim).GetComponent<Animator>();
		elh.scoreText = Make("ScoreText", text, mesh).GetComponent<TextMesh>();
		elh.bestText = Make("BestText", text, mesh).GetComponent<TextMesh>();
		elh.scoreBar = Add<ScoreBarHandler>("ELHScoreBar", anim, audio);
		elh.scoreBar.scoreText = elh.scoreText.GetComponent<MeshRenderer>();
		elh.bestBar = elh.scoreBar.bestBar = Add<BestBarHandler>("ELHBestBar", anim, audio);
		elh.bestBar.bestText = elh.bestText.GetComponent<MeshRenderer>();
		elh.storeButton = Add<NCStoreHandler>("StoreButton", anim, audio);
		elh.storeButton.mainCharHandler = main;
		elh.storeButton.icon = Add<NCStoreIconHandler>("StoreIcon", anim, sprite);
		elh.restoreButton = elh.storeButton.restoreButton = Add<RestoreHandler>("RestoreButton", anim, audio);
		elh.restoreButton.icon = Add<RestoreIconHandler>("RestoreIcon", anim, sprite);

		Add<AchievementsIconHandler>("AchievementsIcon", anim, sprite);
		Add<LeaderboardsIconHandler>("LeaderboardsIcon", anim, sprite);
		Add<LootsieAchievementsIconHandler>("LootsieAchievementsIcon", anim, sprite);
		Add<LootsieRewardsIconHandler>("LootsieRewardsIcon", anim, sprite);
		Make("Purchaser", typeof(Purchaser));
		Make("Analytics", typeof(TrackFlurryEvent));

		foreach (MonoBehaviour b in Engine.Objects.SelectMany(o => o.GetComponents<MonoBehaviour>()))
			foreach (FieldInfo f in b.GetType().GetFields())
				if (f.FieldType == typeof(AudioClip))
					f.SetValue(b, Clip(f.Name));
				else if (f.FieldType == typeof(AudioClip[]))
					f.SetValue(b, ((AudioClip[])f.GetValue(b)).Select((c, i) => Clip(f.Name + i)).ToArray());
	}

	public static T Find<T>() where T : Component
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	public static Animator Anim(string name)
	{
		return GameObject.Find(name).GetComponent<Animator>();
	}

	/// <summary>
	/// The thrown items that are still there and have not collided, oldest first.
	/// </summary>
	public static GameObject[] Thrown()
	{
		return Engine.Objects.Select(o => o.GetComponent<ItemHandler>()).Where(h => h != null && !h.bCollided).Select(h => h.gameObject).ToArray();
	}

	public static GameObject NextItem()
	{
		return Thrown().FirstOrDefault();
	}

	/// <summary>
	/// The item touches the character, then one frame runs.
	/// </summary>
	public void Hit(GameObject item)
	{
		if (item != null)
			character.SendMessage("OnCollisionEnter2D", new Collision2D(item));
		Engine.Frame();
	}

	/// <summary>
	/// Runs one command: wait S, down, up, hit, or press a button; returns what the screen shows.
	/// </summary>
	public string Run(string command)
	{
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words[0] + (words.Length > 1 ? " " + words[1] : ""))
		{
		case "down":
		case "up":
			Engine.Click(words[0] == "down");
			break;
		case "hit":
			Hit(NextItem());
			break;
		case "press store":
			Find<NCStoreHandler>().purchaseIAP();
			break;
		case "press restore":
			Find<RestoreHandler>().restorePurchases();
			break;
		case "press leaderboards":
			character.GetComponent<SocialHandler>().ShowLeaderboard();
			Find<LeaderboardsIconHandler>().playIconDepressed();
			break;
		case "press achievements":
			Find<AchievementsIconHandler>().playIconDepressed();
			break;
		case "press lootsieachievements":
			Find<LootsieAchievementsIconHandler>().playIconDepressed();
			break;
		case "press lootsierewards":
			Find<LootsieRewardsIconHandler>().playIconDepressed();
			break;
		default:
			if (words[0] != "wait")
				return "Unknown command: " + command;
			Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			break;
		}
		return Screen();
	}

	public string Screen()
	{
		string screen = "t=" + Time.time.ToString("0.00", CultureInfo.InvariantCulture);
		if (Anim("TotalScoreBG").GetCurrentAnimatorStateInfo(0).IsName("TotalScoreBGAppear"))
			screen += " total=" + GameObject.Find("TotalScore").GetComponent<TextMesh>().text;
		if (Anim("ComboScoreBG").currentState?.EndsWith("Disappear") == false)
			screen += " combo=" + GameObject.Find("ComboScore").GetComponent<TextMesh>().text;
		screen += " clip=" + character.GetComponent<Animator>().currentState;
		foreach (string shown in new[] { "ScoreText", "BestText" })
			if (GameObject.Find(shown).GetComponent<MeshRenderer>().enabled)
				screen += " " + shown.Replace("Text", "").ToLower() + "=" + GameObject.Find(shown).GetComponent<TextMesh>().text;
		return screen;
	}

	private static GameObject Make(string name, params Type[] components)
	{
		GameObject o = new GameObject(name);
		foreach (Type t in components)
			o.AddComponent(t);
		return o;
	}

	private static T Add<T>(string name, params Type[] components) where T : Component
	{
		return Make(name, components.Prepend(typeof(T)).ToArray()).GetComponent<T>();
	}

	private static GameObject Prefab(GameObject root)
	{
		Engine.Prefab(root);
		return root;
	}

	/// <summary>
	/// A thrown item: a parent whose Animator flies it, and the child that collides.
	/// </summary>
	private static GameObject Item(string name)
	{
		GameObject parent = Make(name + "Anim", anim);
		Make(name, typeof(ItemHandler), anim, typeof(Rigidbody2D), typeof(CircleCollider2D)).transform.parent = parent.transform;
		return Prefab(parent);
	}

	private static AudioClip Clip(string name)
	{
		return AudioClip.Create(name, 8820, 1, 44100, false);
	}
}
