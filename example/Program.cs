// The start: does Unity's part (the scene, the prefabs, the frame loop, the hits) and plays one
// single round of season 0 as the storyboard would. Usage: dotnet run --project example [x,y ...]
// where each x,y is the aim offset of one shot from the target's centre (defaults below).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	/// <summary>
	/// Creates a named object through Host.NewPrefab and hangs it under parent; passing false keeps
	/// its local position, rotation and scale as made instead of recomputing them to hold the old
	/// world pose.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = Host.NewPrefab(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	/// <summary>
	/// Builds and registers every asset Main uses: the target, the arrow with its mesh, pin and
	/// trail wired into ArrowMove, the two crossbow items, the seven bolt items and the
	/// single-round result popup. It must run before anything calls InstancePrefab.
	/// </summary>
	static void RegisterPrefabs()
	{
		GameObject target = Host.NewPrefab("target");
		target.tag = "Target";
		// The target stands 20 units down the z axis; the shot loop starts each arrow at z 0 in
		// front of it.
		target.transform.position = new Vector3(0, 0, 20);
		target.AddComponent<TargetControl>();
		target.AddComponent<TargetMover>();
		// Both colliders are triggers; a hit reaches the arrow only through the OnTriggerEnter
		// message that Main sends by hand in the frame loop.
		target.AddComponent<Collider>().isTrigger = true;
		Host.RegisterAsset("prefab/target", target);

		GameObject arrow = Host.NewPrefab("arrow");
		arrow.AddComponent<Rigidbody>();
		arrow.AddComponent<Collider>().isTrigger = true;
		arrow.AddComponent<Animator>();
		GameObject mesh = Child(arrow, "mesh");
		mesh.AddComponent<MeshFilter>();
		mesh.AddComponent<Renderer>();
		ArrowMove move = arrow.AddComponent<ArrowMove>();
		move.speed = 50;
		move.arrowObj = mesh.transform;
		// The pin is the arrow's own child; the frame loop tests its world position against the
		// target's plane.
		move.pinPoint = Child(arrow, "pin").transform;
		move.trailRenderer = arrow.AddComponent<TrailRenderer>();
		Host.RegisterAsset("prefab/arrow", arrow);

		// The crossbows of data/item.json, with a bolt anchor; the arrows with their mesh.
		foreach(string id in new[] { "bw01", "bw02" })
		{
			GameObject bow = Host.NewPrefab("item/" + id);
			bow.AddComponent<BowOutfit>();
			CrossbowOutfit crossbow = bow.AddComponent<CrossbowOutfit>();
			crossbow.anim = bow.AddComponent<Animator>();
			crossbow.boltAnchor = Child(bow, "boltAnchor").transform;
			Host.RegisterAsset("item/" + id, bow);
		}
		// Registers item/aw01 to item/aw07; the "aw0" prefix fits only single-digit numbers.
		for(int i = 1; i <= 7; i++)
		{
			GameObject bolt = Host.NewPrefab("aw0" + i);
			Child(bolt, "mesh").AddComponent<MeshFilter>().mesh = new Mesh();
			Host.RegisterAsset("item/aw0" + i, bolt);
		}

		GameObject result = Host.NewPrefab("resultSingle");
		ResultSingle popup = result.AddComponent<ResultSingle>();
		popup.standardScore = Child(result, "standardScore");
		popup.bullsScore = Child(result, "bullsScore");
		popup.levelBonus = Child(result, "levelBonus");
		popup.newRecordMark = Child(result, "newRecord");
		popup.nextButton = Child(result, "next");
		popup.roundNumText = Child(result, "round").AddComponent<Text>();
		popup.scoreText = Child(result, "score").AddComponent<Text>();
		popup.standardScoreText = Child(result, "standard").AddComponent<Text>();
		popup.levelUpMsg = Child(result, "levelUp").AddComponent<DCTab>();
		// The level-up tab comes first and the max-level tab second in the DCTab's list.
		popup.levelUpMsg.tabs = new[] { Child(result, "levelUpTab"), Child(result, "maxLevelTab") };
		Host.RegisterAsset("prefab/resultSingle", result);
	}

	static void Main(string[] args)
	{
		// Set before any save is read, because DCFileManager builds its public save paths from
		// persistentDataPath on every call.
		Application.persistentDataPath = Path.Combine(AppContext.BaseDirectory, "persistent");
		Directory.CreateDirectory(Application.persistentDataPath);
		// Registering comes first, because the InstancePrefab calls below need the registered
		// prefabs.
		RegisterPrefabs();

		// The start scene.
		GameObject start = new GameObject("StartScene") { tag = "StartScene" };
		start.AddComponent<GameObjectProvider>().objects = new GameObject[0];
		start.AddComponent<PrefabProvider>();
		start.AddComponent<SpriteProvider>();
		DataClass data = start.AddComponent<DataClass>();
		start.AddComponent<SaveGameManager>();
		GameControl control = start.AddComponent<GameControl>();
		PlayMakerFSM storyboard = new GameObject("storyboard").AddComponent<PlayMakerFSM>();
		storyboard.FsmName = "storyboard";
		// The frame loop watches this FSM's sentEvents to tell when a shot has ended.
		control.fsm = storyboard;

		GameObject target = PrefabProvider.Instance.InstancePrefab("target", null, null);
		TargetControl face = target.GetComponent<TargetControl>();
		GameObject player = new GameObject("player");
		// The player stays inactive while its outfit points are filled in, because lifecycle calls
		// run only for live objects. Activating it afterwards lets CharOutfit and CrossbowBind
		// start with bowPoint and subBowPoint already set.
		player.SetActive(false);
		CharOutfit outfit = player.AddComponent<CharOutfit>();
		outfit.bowPoint = new GameObject("bowPoint").transform;
		outfit.bowPoint.SetParent(player.transform);
		outfit.subBowPoint = new GameObject("subBowPoint").transform;
		outfit.subBowPoint.SetParent(player.transform);
		player.AddComponent<CrossbowBind>();
		player.SetActive(true);
		data.gameData.currentTarget = target.transform;
		data.gameData.current1stModel = player;
		Host.Step();

		UserData user = data.userData;
		// currentLevel is printed plus one, so a stored 0 shows as level 1.
		Console.WriteLine("Coins {0}, season 0 round 0 best score {1}, level {2}", user.CoinNum,
			user.recordData.singleSeasonInfo[0].roundInfo[0].bestScore, user.recordData.singleSeasonInfo[0].roundInfo[0].currentLevel + 1);

		// SELECT: season 0, round 0.
		GameData game = data.gameData;
		game.gameMode = DCGameMode.single;
		game.currentSingleSeason = user.recordData.singleSeasonInfo[0];
		game.currentSingleRound = game.currentSingleSeason.roundInfo[0];
		// ResetRoundData is called only after the season and round are set on GameData.
		data.ResetRoundData();
		Console.WriteLine("Round 1: {0} shots, {1} arrows, target score {2}", game.currentSingleSeason.GetOriginal().shotCount,
			game.PlayerRemainArrow, game.GetTargetScore());

		// With no arguments, five fixed aims are used. Shots pick aims by index modulo their
		// count, so with the defaults the sixth shot reuses "0,0".
		string[] aims = args.Length > 0 ? args : new[] { "0,0", "0.1,0.05", "-0.2,0.1", "0.3,-0.3", "0,0.5" };
		int judge = 0;
		// Shots go on while JudgeShotResult returns 0; the judgement table below names the codes 1
		// to 3 that end the round.
		for(int shot = 0; judge == 0; shot++)
		{
			string[] xy = aims[shot % aims.Length].Split(',');
			// The invariant culture makes "0.1" parse the same in every locale. An aim without a
			// comma fails on xy[1], and text that is not a number throws from float.Parse.
			Vector3 aim = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
			data.ResetShotEnvData();
			GameObject arrow = PrefabProvider.Instance.InstancePrefab("arrow", null, null);
			// Puts the arrow at the target's x and y plus the aim, with z brought back to 0. For
			// the target at (0, 0, 20) and the aim 0.1,0.05, the arrow starts at (0.1, 0.05, 0).
			arrow.transform.position = target.transform.position + aim - new Vector3(0, 0, target.transform.position.z);
			game.currentFiredArrowModel = arrow;
			data.ShotArrow();
			// distList holds one entry per scored hit; its size before the shot tells afterwards
			// whether this shot landed.
			int hits = game.playerData.distList.Count;

			// Unity's physics: the arrow meets the target's plane inside the face, or flies past.
			ArrowMove move = arrow.GetComponent<ArrowMove>();
			// Runs up to 200 frames and stops early once the storyboard has sent one more event
			// than there were earlier shots; for shot 0 it stops when the count reaches 1. This
			// needs every shot to send exactly one event.
			for(int frame = 0; frame < 200 && storyboard.sentEvents.Count == shot; frame++)
			{
				Host.Step();
				// Stands in for the physics trigger: a hit is sent once the pin has reached or
				// passed the target's plane and its GetDistance from the face is under 1.
				if(move.pinPoint.position.z >= target.transform.position.z && face.GetDistance(move.pinPoint.position) < 1f)
					arrow.SendMessage("OnTriggerEnter", target.GetComponent<Collider>());
			}
			if(game.playerData.distList.Count > hits)
				Console.WriteLine("Shot {0}: wind {1:0.0}, distance {2:0.00}, score {3}", shot + 1, (float)game.currentWindStrength,
					game.currenHitDistance, game.currentHitScore);
			else
				Console.WriteLine("Shot {0}: wind {1:0.0}, missed", shot + 1, (float)game.currentWindStrength);
			judge = data.JudgeShotResult();
		}
		// Indexed by the code from JudgeShotResult; a code outside 0 to 3 would throw here.
		string[] judgement = { "keep shooting", "out of arrows", "cleared", "below the target score" };
		Console.WriteLine("Judgement: {0}, total {1}", judgement[judge], game.playerData.GetTotalScore(10));

		// The round counts as cleared only for code 2.
		data.EndRound(judge == 2);
		GameObject result = PrefabProvider.Instance.InstancePrefab("resultSingle", null, null);
		Host.StepSeconds(2f);
		Console.WriteLine("Result: round {0}, final score {1}, new record {2}, next round {3}",
			result.GetComponent<ResultSingle>().roundNumText.text, result.GetComponent<ResultSingle>().scoreText.text,
			result.GetComponent<ResultSingle>().newRecordMark.activeSelf, result.GetComponent<ResultSingle>().nextButton.activeSelf);

		data.SaveUserData();
		// Gives the same path DCFileManager writes, using Path.Combine where it joins with "/".
		Console.WriteLine("Saved to {0}", Path.Combine(Application.persistentDataPath, DCConst.resourceFileDataPath + "userData" + DCConst.fileExtString));
	}
}
