// Shared test helper: does Unity's part for the tests. It registers the prefabs the code loads,
// builds the start scene (what the scene file would hold, inspector fields filled) and steps a frame.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestScene
{
	public static PlayMakerFSM Storyboard { get; private set; }
	public static TargetControl Target { get; private set; }
	// Parent of the dialogs made from prefabs (GameObjectProvider name "UIAnchor").
	public static GameObject UIAnchor { get; private set; }

	/// <summary>
	/// A fresh start of the game on the save in dataPath (a new temp folder when null); returns
	/// DataClass.Instance after the first frame.
	/// </summary>
	public static DataClass Start(string dataPath = null)
	{
		Host.Reset();
		dataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "archery-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataPath);
		Application.persistentDataPath = dataPath;
		// Statics a new process starts with.
		DCFileManager.internalPath = null;
		GPSubmitScoreHandler.submitQueue = 0;
		RegisterPrefabs();

		UIAnchor = new GameObject("UIAnchor");
		var toaster = Add<ToasterMessage>(UIAnchor, "toaster");
		toaster.panel = Obj(toaster.gameObject, "panel", false);
		toaster.msgText = Add<Text>(toaster.panel, "msg");
		toaster.subText = Add<Text>(toaster.panel, "sub");
		toaster.panel.SetActive(false);

		var start = new GameObject("StartScene") { tag = "StartScene" };
		start.AddComponent<GameObjectProvider>().objects = new[] { UIAnchor };
		start.AddComponent<PrefabProvider>();
		start.AddComponent<SpriteProvider>();
		start.AddComponent<DataClass>();
		start.AddComponent<SaveGameManager>();
		var control = start.AddComponent<GameControl>();

		Storyboard = new GameObject("storyboard").AddComponent<PlayMakerFSM>();
		Storyboard.FsmName = "storyboard";
		control.fsm = Storyboard;

		var target = new GameObject("target") { tag = "Target" };
		target.transform.position = new Vector3(0, 0, 20);
		Target = target.AddComponent<TargetControl>();
		target.AddComponent<TargetMover>();
		target.AddComponent<Collider>().isTrigger = true;

		// The player: the equipped crossbow goes to bowPoint when the character is enabled.
		var chr = new GameObject("character");
		chr.SetActive(false);
		var outfit = chr.AddComponent<CharOutfit>();
		outfit.bowPoint = Obj(chr, "bowPoint", false).transform;
		outfit.subBowPoint = Obj(chr, "subBowPoint", false).transform;
		outfit.arrowPoint = Obj(chr, "arrowPoint", false).transform;
		chr.AddComponent<CrossbowBind>();
		chr.SetActive(true);

		GameData gameData = DataClass.Instance.gameData;
		gameData.currentTarget = target.transform;
		gameData.current1stModel = chr;
		gameData.currentPlayerModel = chr;

		Host.Step();
		return DataClass.Instance;
	}

	/// <summary>
	/// Selects round of season 0 in mode, as the round buttons do (every mode's current round is set).
	/// </summary>
	public static GameData Select(DCGameMode mode, int round)
	{
		GameData g = DataClass.Instance.gameData;
		GameRecordData rec = DataClass.Instance.userData.recordData;
		g.gameMode = mode;
		g.currentSingleSeason = rec.singleSeasonInfo[0];
		g.currentSingleRound = g.currentSingleSeason.roundInfo[round];
		g.currentDualSeason = rec.dualSeasonInfo[0];
		g.currentDualRound = g.currentDualSeason.roundInfo[round];
		g.currentHuntingSeason = rec.huntingSeasonInfo[0];
		g.currentHuntingRound = g.currentHuntingSeason.roundInfo[round];
		return g;
	}

	/// <summary>
	/// A player's arrow at position, flying along +z (not yet started).
	/// </summary>
	public static ArrowMove Arrow(Vector3 position)
	{
		var go = new GameObject("arrow");
		go.transform.position = position;
		go.AddComponent<Rigidbody>();
		go.AddComponent<Collider>().isTrigger = true;
		go.AddComponent<Animator>();
		var mesh = Obj(go, "mesh", false);
		mesh.AddComponent<MeshFilter>();
		mesh.AddComponent<Renderer>();
		var arrow = go.AddComponent<ArrowMove>();
		arrow.speed = 50;
		arrow.arrowObj = mesh.transform;
		arrow.pinPoint = Obj(go, "pin", false).transform;
		arrow.trailRenderer = go.AddComponent<TrailRenderer>();
		return arrow;
	}

	static void RegisterPrefabs()
	{
		// Items named in data/item.json: crossbows with a bolt anchor, arrows with a mesh.
		foreach(string id in new[] { "bw01", "bw02" })
		{
			GameObject bow = Host.NewPrefab("item/" + id);
			var crossbow = bow.AddComponent<CrossbowOutfit>();
			crossbow.anim = bow.AddComponent<Animator>();
			crossbow.boltAnchor = Obj(bow, "boltAnchor", true).transform;
			Host.RegisterAsset("item/" + id, bow);
		}
		for(int i = 1; i <= 7; i++)
		{
			string path = string.Format("item/aw{0:00}", i);
			GameObject arrow = Host.NewPrefab(path);
			Add<MeshFilter>(arrow, "mesh", true).mesh = new Mesh();
			Host.RegisterAsset(path, arrow);
		}

		GameObject dlg = Host.NewPrefab("dlg");
		var dialogue = dlg.AddComponent<Dialogue>();
		dialogue.titleText = Add<Text>(dlg, "title", true);
		dialogue.iconImage = Add<Image>(dlg, "icon", true);
		dialogue.msgText = Add<Text>(dlg, "msg", true);
		dialogue.buttons = new GameObject[4];
		dialogue.buttonTexts = new Text[4];
		for(int i = 0; i < 4; i++)
		{
			dialogue.buttonTexts[i] = Add<Text>(dlg, "button" + i, true);
			dialogue.buttons[i] = dialogue.buttonTexts[i].gameObject;
			dialogue.buttons[i].AddComponent<Button>();
		}
		Host.RegisterAsset("prefab/dlg", dlg);

		GameObject cover = Host.NewPrefab("cover");
		cover.AddComponent<CoverForDelay>().msgText = Add<Text>(cover, "msg", true);
		Host.RegisterAsset("prefab/cover", cover);

		GameObject dlgLoad = Host.NewPrefab("dlgLoad");
		var load = dlgLoad.AddComponent<DialogueLoad>();
		load.coinText = Add<Text>(dlgLoad, "coin", true);
		load.scoreText = Add<Text>(dlgLoad, "score", true);
		Host.RegisterAsset("prefab/dlgLoad", dlgLoad);
	}

	/// <summary>
	/// A child object (a prefab part when prefab) of parent.
	/// </summary>
	public static GameObject Obj(GameObject parent, string name, bool prefab)
	{
		GameObject go = prefab ? Host.NewPrefab(name) : new GameObject(name);
		if(parent != null)
			go.transform.SetParent(parent.transform, false);
		return go;
	}

	public static T Add<T>(GameObject parent, string name, bool prefab = false) where T : Component
	{
		return Obj(parent, name, prefab).AddComponent<T>();
	}
}
