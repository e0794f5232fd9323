using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test launches the example's scene on a fresh save folder and plays it with the host's
/// commands; the game's output is captured.
/// </summary>
public abstract class Play : IDisposable
{
	protected static readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests");
	protected GameScene scene;
	private readonly TextWriter stdout = Console.Out;
	private readonly StringWriter output = new StringWriter();

	protected Play()
	{
		if (Directory.Exists(saveFolder))
			Directory.Delete(saveFolder, true);
		Directory.CreateDirectory(saveFolder);
		Console.SetOut(output);
		Launch();
	}

	public void Dispose()
	{
		Console.SetOut(stdout);
		UnityPurchasing.SetPaid("Remove Ads", false);
		Application.platform = RuntimePlatform.IPhonePlayer;
	}

	/// <summary>
	/// A new launch: the game's statics as a new process has them, the save folder kept.
	/// </summary>
	protected void Launch()
	{
		MainCharHandler.bELH = false;
		MainCharAnim.bChopsBelch2 = false;
		SocialHandler.bSocialAuthorized = false;
		NCStoreHandler.bAdsRemoved = false;
		MyLootsieTester.bLootsieInit = false;
		PlayGamesPlatform.Instance.SignOut();
		scene = new GameScene(saveFolder);
	}

	protected string Log
	{
		get { return output.ToString(); }
	}

	protected MainCharHandler Main
	{
		get { return scene.character.GetComponent<MainCharHandler>(); }
	}

	protected string Run(params string[] commands)
	{
		string screen = null;
		foreach (string command in commands)
			screen = scene.Run(command);
		return screen;
	}

	protected static string State(string name)
	{
		return GameScene.Anim(name).currentState;
	}

	protected static AudioSource Audio(string name)
	{
		return GameObject.Find(name).GetComponent<AudioSource>();
	}

	protected static float Cutoff(string name)
	{
		return GameObject.Find(name).GetComponent<MeshRenderer>().material.GetFloat("_Cutoff");
	}

	protected static int Count(string item)
	{
		return Engine.Objects.Count(o => o.name == item);
	}

	protected static void Until(Func<bool> done)
	{
		for (int i = 0; i < 10000 && !done(); i++)
			Engine.Frame();
		Assert.True(done());
	}

	/// <summary>
	/// From launch to the first item thrown.
	/// </summary>
	protected void StartRound()
	{
		Run("wait 2.1", "down", "up");
		Until(() => GameScene.NextItem() != null);
	}

	/// <summary>
	/// Hits the next n thrown items, the mouth open for those that open accepts by name.
	/// </summary>
	protected void Hit(int n, Func<string, bool> open)
	{
		for (int i = 0; i < n; i++)
		{
			Until(() => GameScene.NextItem() != null);
			Run(open(GameScene.NextItem().name) ? "down" : "up", "hit");
		}
	}

	protected static bool NotBomb(string item)
	{
		return item != "BadItem";
	}

	/// <summary>
	/// Throws one item of the kind from its prefab, as the thrower does, and hits it at once.
	/// </summary>
	protected GameObject Throw(string kind)
	{
		SpawnObjects spawn = scene.character.GetComponent<SpawnObjects>();
		GameObject prefab = kind == "BadItem" ? spawn.badItem : kind == "Coin" ? spawn.coin : spawn.goodItem;
		GameObject item = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity).transform.GetChild(0).gameObject;
		scene.Hit(item);
		return item;
	}

	/// <summary>
	/// Lets the round time out, then waits for the end screen.
	/// </summary>
	protected void TimeUp()
	{
		Until(() => Main.bGameOver);
		Run("wait 2.6");
	}

	/// <summary>
	/// n rounds, each timed out, shown its end screen and clicked back to the title.
	/// </summary>
	protected void GameOvers(int n)
	{
		for (int i = 0; i < n; i++)
		{
			StartRound();
			TimeUp();
			Run("down");
		}
	}

	protected static void Save(object data)
	{
		using (FileStream file = File.Create(Path.Combine(saveFolder, "gameData.dat")))
			new BinaryFormatter().Serialize(file, data);
	}
}
