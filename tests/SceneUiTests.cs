/*
 * Builds scene components in code and checks what they show and do once driven as play drives
 * them. Make, Fill and Part create a GameObject with a Button and the requested components. They
 * fill every empty public GameObject or Component field by reflection, so a component with unset
 * inspector fields still gets children to write into. Show activates such an object to run its
 * enable code. Frames pass through Host.Step and Host.StepSeconds, and hits reach an ArrowMove as
 * OnTriggerEnter or OnCollisionEnter sent by message.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Scene objects and UI, started where a button, Unity or the storyboard
// starts them, then the rules they rest on.
public class SceneUiTests
{
	// A UI object with a Button and the given components, their empty inspector fields filled
	// with child parts (arrays with 6); a scene object starts inactive.
	static GameObject Make(bool prefab, params Type[] types)
	{
		// A prefab comes from Host.NewPrefab and a scene object from new GameObject. Both are
		// named after the first type.
		GameObject go = prefab ? Host.NewPrefab(types[0].Name) : new GameObject(types[0].Name);
		// A scene object is switched off before its components are added. Their enable code then
		// waits until Show turns it on, after the test's own settings.
		if(!prefab) go.SetActive(false);
		// Every made object gets a Button, which the list tests read for interactable.
		go.AddComponent<Button>();
		foreach(Type t in types) Fill(go.AddComponent(t), prefab);
		return go;
	}

	/// <summary>
	/// Only public instance fields are visited, and any field already set is left alone, so a
	/// prefab set before Show is kept.
	/// </summary>
	static void Fill(Component c, bool prefab)
	{
		foreach(FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType, e = t.GetElementType();
			object v = f.GetValue(c);
			// A null or empty array of parts gets six children named after the field plus the
			// index, such as missionCompleteStar0 to missionCompleteStar5. A single null part gets
			// one child named after the field.
			if(e != null && IsPart(e) && (v == null || ((Array)v).Length == 0))
			{
				// Six covers every index the tests read from made objects, up to itemAnchor[4] and
				// missionCompleteStar[3].
				Array a = Array.CreateInstance(e, 6);
				for(int i = 0; i < 6; i++) a.SetValue(Part(c.gameObject, f.Name + i, e, prefab), i);
				f.SetValue(c, a);
			}
			else if(v == null && IsPart(t))
				f.SetValue(c, Part(c.gameObject, f.Name, t, prefab));
		}
	}

	/// <summary>
	/// GameObject is not a Component, so it is checked on its own. Transform and every other
	/// Component subtype pass the IsAssignableFrom test.
	/// </summary>
	static bool IsPart(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

	/// <summary>
	/// Makes a child under parent through TestScene.Obj and returns what the field's type needs.
	/// </summary>
	static object Part(GameObject parent, string name, Type t, bool prefab)
	{
		GameObject go = TestScene.Obj(parent, name, prefab);
		if(t == typeof(GameObject)) return go;
		// A Transform field takes the child's own transform, since a GameObject already has one
		// and cannot be given a second.
		if(t == typeof(Transform)) return go.transform;
		// Any other component is added and filled in turn, so nested parts get children of their
		// own.
		Component c = go.AddComponent(t);
		Fill(c, prefab);
		return c;
	}

	// Builds a scene UI object, lets the test set fields, then shows it (OnEnable).
	static T Show<T>(Action<T> set = null) where T : Component
	{
		T c = Make(false, typeof(T)).GetComponent<T>();
		// set runs while the object is still inactive, so fields such as seasonPrefab or
		// buttonPrefab are in place before the enable code reads them.
		if(set != null) set(c);
		c.gameObject.SetActive(true);
		return c;
	}

	/// <summary>
	/// The latest entry in the events TestScene.Storyboard has recorded.
	/// </summary>
	static string LastEvent { get { return TestScene.Storyboard.sentEvents[TestScene.Storyboard.sentEvents.Count - 1]; } }

	// The start, then what the storyboard does on SELECT and before a shot.
	static DataClass StartRound(DCGameMode mode, int round)
	{
		DataClass data = TestScene.Start();
		GameData g = TestScene.Select(mode, round);
		// A dual round resets its set data before the round data.
		if(mode == DCGameMode.dual) data.ResetSetData();
		data.ResetRoundData();
		data.ResetShotEnvData();
		// ResetShotEnvData picks a wind, and it is zeroed afterwards. Tests can then expect a shot
		// from (x, y, 0) to hit at distance √(x² + y²), as with 0.35 → 0.35.
		g.currentWindStrength = 0f;
		return data;
	}

	// Fires a player's arrow from (x, y, 0) and delivers its hit on the target.
	static ArrowMove Shoot(float x, float y)
	{
		ArrowMove arrow = TestScene.Arrow(new Vector3(x, y, 0));
		// Whoever is currentFiredArrowModel gets the hit. HitsGoToTheScoresOfTheModeInPlay puts a
		// rival arrow there instead.
		DataClass.Instance.gameData.currentFiredArrowModel = arrow.gameObject;
		Host.Step(19);
		// The contact is delivered by hand: SendMessage calls ArrowMove's OnTriggerEnter with the
		// target's collider, as Unity would on contact.
		arrow.SendMessage("OnTriggerEnter", TestScene.Target.GetComponent<Collider>());
		return arrow;
	}

	/// <summary>
	/// The mode screen shows each mode's total over all seasons: 1200 for single, nothing scored
	/// for dual, and 75 from hunting season 1 round 3. The hunting button sets the mode.
	/// </summary>
	[Fact]
	public void ModeSelectShowsTotalsAndPicksTheMode()
	{
		DataClass data = TestScene.Start();
		data.userData.recordData.singleSeasonInfo[0].roundInfo[0].bestScore = 1200;
		data.userData.recordData.huntingSeasonInfo[1].roundInfo[3].bestScore = 75;

		var mode = Show<SelectGameModeControl>();
		// The text is formatted with n0 in the current culture, so the expected string carries the
		// machine's group separator, such as 1,200.
		Assert.Equal(1200.ToString("n0"), mode.singleScoreText.text);
		Assert.Equal("0", mode.dualScoreText.text);
		Assert.Equal("75", mode.huntingScoreText.text);
		mode.ButtonAct_Hunting();
		Assert.Equal(DCGameMode.hunting, data.gameData.gameMode);
	}

	/// <summary>
	/// Season lists make one child per season under parentsObj. The first season is shown as SEASON
	/// 1 with the sum of its rounds, here 40pts, and only open seasons can be pressed. A press
	/// selects the season, and for single it sends SELECT.
	/// </summary>
	[Fact]
	public void SeasonListsShowEachSeasonAndAPressSelectsIt()
	{
		DataClass data = TestScene.Start();
		GameRecordData rec = data.userData.recordData;
		rec.singleSeasonInfo[0].roundInfo[2].bestScore = 40;

		// The season prefab is made with Make(true, ...), so its own parts are prefab children.
		// Each copy under parentsObj then has a seasonNameText and a totalScore to fill.
		var single = Show<SingleSeasonControl>(c => c.seasonPrefab =
			Make(true, typeof(SingleSeasonInfo), typeof(ButtonToSingleSeasonAndMainEvent)).transform);
		Assert.Equal(2, single.parentsObj.childCount);
		Transform s0 = single.parentsObj.GetChild(0), s1 = single.parentsObj.GetChild(1);
		Assert.Equal("SEASON 1", s0.GetComponent<SingleSeasonInfo>().seasonNameText.text);
		Assert.Equal("40pts", s0.GetComponent<SingleSeasonInfo>().totalScore.text);
		Assert.True(s0.GetComponent<Button>().interactable);
		// Season 2 is still locked on a fresh save, so its button is off.
		Assert.False(s1.GetComponent<Button>().interactable);
		s0.GetComponent<ButtonToSingleSeasonAndMainEvent>().ButtonAct_Self();
		Assert.Same(rec.singleSeasonInfo[0], data.gameData.currentSingleSeason);
		Assert.Equal("SELECT", LastEvent);

		var hunting = Show<HuntingSeasonControl>(c => c.seasonPrefab = Make(true, typeof(ButtonToHuntingSeasonAndMainEvent)).transform);
		Transform h1 = hunting.parentsObj.GetChild(1);
		Assert.Equal("SEASON 2", h1.GetComponent<ButtonToHuntingSeasonAndMainEvent>().seasonNameText.text);
		Assert.False(h1.GetComponent<Button>().interactable);
		hunting.parentsObj.GetChild(0).GetComponent<ButtonToHuntingSeasonAndMainEvent>().ButtonAct_Self();
		Assert.Equal(DCGameMode.hunting, data.gameData.gameMode);
		Assert.Same(rec.huntingSeasonInfo[0], data.gameData.currentHuntingSeason);
	}

	/// <summary>
	/// Each round list shows 30 rounds, and only open rounds can be pressed. A press makes that
	/// round the current one. Single round 0 at level 2 with all missions cleared shows level 3,
	/// its best, a level-up mark, and three mission stars.
	/// </summary>
	[Fact]
	public void RoundListsShowThirtyRoundsAndAPressSelects()
	{
		DataClass data = StartRound(DCGameMode.single, 0);
		GameData g = data.gameData;
		SingleSeasonData season = g.currentSingleSeason;
		season.roundInfo[0].bestScore = 150;
		season.roundInfo[0].currentLevel = 2;
		foreach(SingleMissionData m in season.roundInfo[0].missonInfo) m.isClear = true;
		// Round 4 is opened by hand so it can be compared with the locked round 1 below.
		season.roundInfo[4].isUnlock = true;

		var list = Show<SingleRoundControl>(c => c.buttonPrefab = Make(true, typeof(SingleRoundInfo)).transform);
		Assert.Equal(30, list.parentsObj.childCount);
		SingleRoundInfo r0 = list.parentsObj.GetChild(0).GetComponent<SingleRoundInfo>();
		SingleRoundInfo r1 = list.parentsObj.GetChild(1).GetComponent<SingleRoundInfo>();
		Assert.True(r0.GetComponent<Button>().interactable);
		// The level is stored from 0 and shown from 1, so currentLevel 2 shows 3.
		Assert.Equal("3", r0.levelText.text);
		Assert.Equal("150", r0.bestScoreText.text);
		Assert.True(r0.levelUpMark.activeSelf);
		// Three missions light stars 0 to 2. Star 3 exists only because Fill made six and stays
		// off.
		Assert.True(r0.missionCompleteStar[2].gameObject.activeSelf);
		Assert.False(r0.missionCompleteStar[3].gameObject.activeSelf);
		Assert.False(r1.GetComponent<Button>().interactable);
		// The locked round 1 shows tab 2, while round 4, opened above, shows tab 1.
		Assert.True(r1.bonusSelect.tabs[2].activeSelf);
		Assert.True(list.parentsObj.GetChild(4).GetComponent<SingleRoundInfo>().bonusSelect.tabs[1].activeSelf);
		r0.ButtonAct_Self();
		Assert.Same(season.roundInfo[0], g.currentSingleRound);
		Assert.Equal("SELECT", LastEvent);

		// The mode is switched by hand, so the hunting list reads currentHuntingSeason as Select
		// left it.
		g.gameMode = DCGameMode.hunting;
		var hunting = Show<HuntingRoundControl>(c => c.buttonPrefab = Make(true, typeof(HuntingRoundInfo)).transform);
		Assert.Equal(30, hunting.parentsObj.childCount);
		Assert.False(hunting.parentsObj.GetChild(1).GetComponent<Button>().interactable);
		hunting.parentsObj.GetChild(0).GetComponent<HuntingRoundInfo>().ButtonAct_Self();
		Assert.Same(g.currentHuntingSeason.roundInfo[0], g.currentHuntingRound);

		g.gameMode = DCGameMode.dual;
		g.currentDualSeason.roundInfo[0].bestScore = 90;
		var dual = Show<SelectDualRound>(c => c.buttonPrefab = Make(true, typeof(SelectDualSlot)).transform);
		Assert.Equal(30, dual.parentsObj.childCount);
		SelectDualSlot d0 = dual.parentsObj.GetChild(0).GetComponent<SelectDualSlot>();
		// Dual round 0 shows levelTab tab 0 and the locked round 1 shows tab 1. A press sets both
		// the dual mode and the round.
		Assert.True(d0.levelTab.tabs[0].activeSelf);
		Assert.Equal("90", d0.bestScoreText.text);
		Assert.True(dual.parentsObj.GetChild(1).GetComponent<SelectDualSlot>().levelTab.tabs[1].activeSelf);
		d0.ButtonAct_Self();
		Assert.Equal(DCGameMode.dual, g.gameMode);
		Assert.Same(g.currentDualSeason.roundInfo[0], g.currentDualRound);
	}

	/// <summary>
	/// The info panels read the selected round when they are shown. Single round 0 shows round 1,
	/// its target, level 0's SCORE x 1.0 and the top level's 100. The distance panel reports how
	/// far the target lies past the Range. Hunting, dual and friend panels are checked in turn by
	/// switching the mode.
	/// </summary>
	[Fact]
	public void RoundInfoPanelsShowTheSelectedRound()
	{
		DataClass data = StartRound(DCGameMode.single, 0);
		GameData g = data.gameData;
		var info = Show<RoundInfoSingle>();
		Assert.Equal("1", info.roundNumText.text);
		Assert.Equal(g.GetTargetScore().ToString(), info.roundTargetScore.text);
		Assert.True(info.msgTab.tabs[0].activeSelf);
		Assert.Contains("100", info.roundMaxLevelDesc.text);
		Assert.Equal("SCORE x 1.0", Show<RoundSingleLvInfo>().scoreBonusText.text);

		var dist = Show<RoundInfoDist>();
		Assert.Equal("20m", dist.distText.text);
		Assert.Equal(string.Empty, dist.overText.text);
		// The panel is switched off and on again so its enable code reads the moved target.
		dist.gameObject.SetActive(false);
		g.currentTarget.position = new Vector3(0, 0, 45);
		dist.gameObject.SetActive(true);
		// The target at z 45 with the fresh save's Range of 30 is 15 over, which is where 15m
		// comes from. At z 20 the 20m shown above is within range.
		Assert.Equal("Over range 15m", dist.overText.text);

		g.gameMode = DCGameMode.hunting;
		var mission = Show<RoundHuntingMissionInfo>();
		Assert.Equal("0", mission.currentBullseyeCountText.text);
		// A 14 is a hunting bullseye, and the count text changes at once without the panel being
		// shown again.
		g.playerAnimalData.SetScore(14);
		Assert.Equal("1", mission.currentBullseyeCountText.text);

		g.gameMode = DCGameMode.dual;
		// Dual round 0 at level 0 needs one win.
		Assert.Equal("/1", Show<RoundDuelLvInfo>().reqWinNumText.text);
		g.friendVsType = 1;
		Assert.Equal(30f, Show<RoundInfoFriend>().horLayout.spacing);
	}

	/// <summary>
	/// A shot at (0, 0.35) must be recorded as distance 0.35 and scored 7, and the storyboard moves
	/// on with NEXT.
	/// </summary>
	[Fact]
	public void ArrowHitScoresByDistanceIntoPlayerData()
	{
		DataClass data = StartRound(DCGameMode.single, 0);
		Shoot(0, 0.35f);
		Assert.Equal(0.35f, data.gameData.playerData.GetDist(0), 2);
		Assert.Equal(7, data.gameData.playerData.GetScore(0));
		Assert.Equal("NEXT", LastEvent);
	}

	/// <summary>
	/// The crossbow bind takes its arrow mesh from item/aw01, animates shoot and load, and destroys
	/// the bolt on the third frame after Shoot. The bow binds point the nocked arrow at the arrow
	/// head and pull the string hand to the nock, and their unbind calls undo this.
	/// </summary>
	[Fact]
	public void BowBindsShootTheBoltAimTheArrowAndDrawTheString()
	{
		DataClass data = TestScene.Start();
		GameObject chr = data.gameData.current1stModel;
		CharOutfit outfit = chr.GetComponent<CharOutfit>();
		var crossbowBind = chr.GetComponent<CrossbowBind>();
		CrossbowOutfit crossbow = outfit.bowPoint.GetChild(0).GetComponent<CrossbowOutfit>();
		GameObject bolt = crossbow.arrowObj;
		// The mesh is compared by reference with the one on the first child of the loaded aw01
		// resource.
		Assert.Same(Resources.Load<GameObject>("item/aw01").transform.GetChild(0).GetComponent<MeshFilter>().mesh, crossbowBind.GetArrowMesh());
		crossbowBind.Shoot();
		Assert.Equal("shoot", crossbow.anim.state);
		Host.Step(2);
		// The bolt is compared with null using Unity's equality, which is true once the object is
		// destroyed. It is still there after two frames and gone after the third.
		Assert.True(bolt != null);
		Host.Step();
		Assert.True(bolt == null);
		crossbowBind.LoadBolt();
		Assert.Equal("load", crossbow.anim.state);

		// A bow whose arrow head is at (0, 1, 1) and string hand at (0, 0, 0.2); the arrow is nocked at 0.
		GameObject bow = Host.NewPrefab("bow");
		var bowOutfit = bow.AddComponent<BowOutfit>();
		bowOutfit.stringHandPoint = TestScene.Obj(bow, "hand", true).transform;
		bowOutfit.stringHandPoint.localPosition = new Vector3(0, 0, 0.2f);
		bowOutfit.arrowHeadPoint = TestScene.Obj(bow, "head", true).transform;
		bowOutfit.arrowHeadPoint.localPosition = new Vector3(0, 1, 1);
		// FillObject is expected to return the placed copy's transform. The hand is taken from
		// that copy, not from the prefab set up above.
		Transform hand = outfit.bowPoint.FillObject(bow).GetComponent<BowOutfit>().stringHandPoint;
		Transform arrow = outfit.arrowPoint.FillObject(Host.NewPrefab("arrow"));
		var arrowBind = chr.AddComponent<ArrowBind>();
		var stringBind = chr.AddComponent<BowStringBind>();
		arrowBind.BindArrow();
		stringBind.BindString();
		Host.Step();
		// Vector3 == allows for float error (a squared difference below 1e-10), so the direction
		// from the nock at 0 to the head at (0, 1, 1) compares equal to its normalized form.
		Assert.True(arrow.forward == new Vector3(0, 1, 1).normalized);
		Assert.True(hand.position == Vector3.zero);
		stringBind.UnbindString();
		// Unbinding returns the hand to its local (0, 0, 0.2) rather than leaving it at the nock.
		Assert.True(hand.localPosition == new Vector3(0, 0, 0.2f));
		arrowBind.UnbindArrow();
		Assert.Equal(0, outfit.arrowPoint.childCount);
	}

	/// <summary>
	/// The rig is turned 30° and moves at 1 along z with gravity off, so each physics step moves it
	/// by a known amount. The camera tagged MainCamera is the one the binds move.
	/// </summary>
	[Fact]
	public void CameraBindsFollowTheirObject()
	{
		TestScene.Start();
		Transform cam = new GameObject("camera") { tag = "MainCamera" }.AddComponent<Camera>().transform;
		var rig = new GameObject("rig");
		rig.transform.eulerAngles = new Vector3(0, 30, 0);
		var body = rig.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.velocity = new Vector3(0, 0, 1);
		var bind = rig.AddComponent<CamPosRotBind>();
		bind.distance = 1.5f;
		Host.Step();
		// Update comes after the rigidbody step: on the body, raised by distance.
		Assert.True(cam.position == rig.transform.position + new Vector3(0, 1.5f, 0));
		Assert.True(cam.rotation == rig.transform.rotation);
		// FixedUpdate comes before it: one step (0.02) behind.
		bind.onFixedUpdate = true;
		rig.transform.eulerAngles = new Vector3(0, 60, 0);
		Host.Step(2);
		// With velocity 1 and a physics step of 0.02, a camera updated in FixedUpdate trails the
		// rig's z by 1 × 0.02 = 0.02.
		Assert.Equal(rig.transform.position.z - 0.02f, cam.position.z, 4);
		Assert.True(cam.rotation == rig.transform.rotation);

		// PosBind copies only its target's position onto its own object.
		var pos = new GameObject("pos").AddComponent<PosBind>();
		pos.target = rig.transform;
		Host.Step();
		Assert.True(pos.transform.position == rig.transform.position);
	}

	/// <summary>
	/// The result screen counts the score up in stages that never go back. It ends on GetFinalScore
	/// formatted N0, shows the level-up message because all missions are clear, and opens round 1.
	/// </summary>
	[Fact]
	public void ResultSingleCountsUpAndShowsTheLevelUp()
	{
		DataClass data = StartRound(DCGameMode.single, 0);
		GameData g = data.gameData;
		// The hits are recorded by distance through SetScore, so no arrows are fired.
		foreach(float d in new[] { 0.01f, 0.15f, 0.25f, 0.01f, 0.35f }) g.playerData.SetScore(d);
		foreach(SingleMissionData m in g.currentSingleRound.missonInfo) m.isClear = true;
		g.currentShotCount = 5;

		var result = Show<ResultSingle>();
		Host.Step(5);
		int shown = int.Parse(result.scoreText.text);
		// After five frames the count has started but is not above 43.
		Assert.InRange(shown, 1, 43);
		// Each stage counts on from where the last one ended.
		for(int i = 0; i < 75; i++)
		{
			Host.Step();
			Assert.True(int.Parse(result.scoreText.text) >= shown);
			shown = int.Parse(result.scoreText.text);
		}
		// 80 frames in all are stepped, so the count must have finished by then.
		Assert.Equal(g.GetFinalScore().ToString("N0"), result.scoreText.text);
		Assert.True(result.levelUpMsg.tabs[(int)SingleResult.LevelUp].activeSelf);
		Assert.False(result.levelUpMsg.tabs[(int)SingleResult.MaxLevel].activeSelf);
		Assert.True(result.nextButton.activeSelf);
		// Showing the result must unlock round 1 by itself.
		Assert.True(g.currentSingleSeason.roundInfo[1].isUnlock);
	}

	/// <summary>
	/// The bonus costs 100, as ConsumeCost showed. With no coins it pops a Not enough coins dialog
	/// with only its first button. 130 coins leave 30, start the bonus, show a toast, send BACK and
	/// save.
	/// </summary>
	[Fact]
	public void ScoreBonusSpendsCoinsOrPopsNotEnough()
	{
		DataClass data = StartRound(DCGameMode.single, 0);
		var dlg = Show<ScoreBonusDlg>();
		Assert.Equal("100", dlg.costControl.amountText.text);

		dlg.ButtonAct_ScoreBonus();
		Assert.False(data.gameData.playerData.isBonusStarted);
		Dialogue pop = TestScene.UIAnchor.GetComponentInChildren<Dialogue>();
		Assert.Equal("Not enough coins", pop.titleText.text);
		// The dialog's second button is hidden, leaving only the first.
		Assert.False(pop.buttons[1].activeSelf);

		data.userData.CoinNum = 130;
		dlg.ButtonAct_ScoreBonus();
		Assert.Equal(30, data.userData.CoinNum);
		Assert.True(data.gameData.playerData.isBonusStarted);
		Assert.Equal("Score bonus started!", ToasterMessage.Instance.msgText.text);
		Assert.Equal("BACK", LastEvent);
		// A new start from the saved file sees the 30, so the spend was written to disk.
		Assert.Equal(30, TestScene.Start(Application.persistentDataPath).userData.CoinNum);
	}

	/// <summary>
	/// ScorePop shows its text and hides on Quit. AddArrowPop plays the Animator state named add
	/// plus the count.
	/// </summary>
	[Fact]
	public void PopupsShowTheirScoreAndArrows()
	{
		TestScene.Start();
		var score = Make(false, typeof(ScorePop)).GetComponent<ScorePop>();
		score.Startup("+9");
		Assert.True(score.gameObject.activeSelf);
		Assert.Equal("+9", score.msgText.text);
		// Quit switches the object off rather than destroying it.
		score.Quit();
		Assert.False(score.gameObject.activeSelf);

		var add = Make(false, typeof(AddArrowPop), typeof(Animator)).GetComponent<AddArrowPop>();
		add.Startup(2);
		Assert.Equal("add2", add.GetComponent<Animator>().state);
	}

	/// <summary>
	/// The equip room places a showcase copy of each equipped item in its itemAnchor slot. aw03
	/// appears in arrowAnchow[1], and arrowAnchow[0] and itemAnchor[1] stay empty. Refresh after
	/// equipping bw02 replaces the bow, and the character's outfit gets item/bw02 with a bolt in
	/// its anchor.
	/// </summary>
	[Fact]
	public void EquipRoomFillsItsAnchorsWithTheEquippedItems()
	{
		DataClass data = TestScene.Start();
		data.userData.purchasedItem.Add("aw03");
		var room = Show<EquipRoomObj>();
		// Names are checked with StartsWith on the resource path, showcase/ plus the item id.
		Assert.StartsWith("showcase/bw01", room.itemAnchor[0].GetChild(0).name);
		Assert.StartsWith("showcase/gl01", room.itemAnchor[4].GetChild(0).name);
		Assert.Equal(0, room.itemAnchor[1].childCount);
		Assert.Equal(1, room.arrowAnchow[1].childCount);
		Assert.Equal(0, room.arrowAnchow[0].childCount);

		data.userData.EquipItem("bw02");
		// Refresh leaves exactly one child in the anchor, so the old bow is removed before bw02 is
		// placed.
		room.Refresh();
		Assert.Equal(1, room.itemAnchor[0].childCount);
		Assert.StartsWith("showcase/bw02", room.itemAnchor[0].GetChild(0).name);

		CharOutfit outfit = data.gameData.current1stModel.GetComponent<CharOutfit>();
		outfit.Refresh();
		Assert.Equal(1, outfit.bowPoint.childCount);
		Assert.StartsWith("item/bw02", outfit.bowPoint.GetChild(0).name);
		Assert.Equal(1, outfit.bowPoint.GetChild(0).GetComponent<CrossbowOutfit>().boltAnchor.childCount);
	}

	/// <summary>
	/// The shop shows gl02 on tab 4 with its showcase. The room camera eases between points at (i,
	/// 1, 0) turned 10 × i degrees. Blur and colour correction switch together, and the camera can
	/// be turned off and on.
	/// </summary>
	[Fact]
	public void EquipShopShowsTheItemAndTheRoomCameraMovesToIt()
	{
		TestScene.Start();
		var shop = Show<EquipShopObj>();
		ItemOriginalData glove = ItemOriginalData.dict["gl02"];
		shop.UpdateShopObj(glove);
		Assert.True(shop.itemTab.tabs[4].activeSelf);
		Assert.False(shop.itemTab.tabs[0].activeSelf);
		Assert.StartsWith("showcase/gl02", shop.itemAnchor[4].GetChild(0).name);

		// The room: camera points i at (i, 1, 0) turned 10*i degrees.
		var room = new GameObject("equipRoom");
		// The room is kept inactive until every field is set, so its enable code finds all camera
		// points and components.
		room.SetActive(false);
		var cam = room.AddComponent<EquipRoomCamControl>();
		cam.camObject = new GameObject("cam");
		Camera camera = cam.camObject.AddComponent<Camera>();
		cam.camObject.AddComponent<Blur>();
		cam.camObject.AddComponent<ColorCorrectionCurves>();
		cam.camPosAnchor = new GameObject("pos");
		cam.camRotAnchor = new GameObject("rot");
		cam.easeType = iTween.EaseType.linear;
		cam.camPoint = new GameObject[8];
		for(int i = 0; i < 8; i++)
		{
			cam.camPoint[i] = new GameObject("point" + i);
			cam.camPoint[i].transform.position = new Vector3(i, 1, 0);
			cam.camPoint[i].transform.eulerAngles = new Vector3(0, 10 * i, 0);
		}
		// Turning the room on is expected to find Blur and ColorCorrectionCurves as camBlur and
		// camCorrect, with blur off to start.
		room.SetActive(true);
		Assert.False(cam.camBlur.enabled);
		cam.StartBlur();
		Assert.True(cam.camBlur.enabled && cam.camCorrect.enabled);
		cam.EndBlur();
		Assert.False(cam.camBlur.enabled || cam.camCorrect.enabled);

		Transform pos = cam.camPosAnchor.transform;
		cam.EnterRoom();
		Host.Step();
		Assert.True(pos.position == new Vector3(0, 1, 0));
		Host.StepSeconds(0.5f);
		// With linear easing, half a second into the move to (1, 1, 0) the x lies near the middle,
		// between 0.3 and 0.7.
		Assert.InRange(pos.position.x, 0.3f, 0.7f);
		Host.StepSeconds(0.6f);
		// After 1.1 s in all the move to point 1 has finished, turned to 10 × 1 = 10°.
		Assert.True(pos.position == new Vector3(1, 1, 0));
		Assert.Equal(10f, cam.camRotAnchor.transform.eulerAngles.y, 2);
		// The glove's tab is expected to send the camera to point 6, at (6, 1, 0).
		cam.MoveToItemTab(glove.itemType);
		Host.StepSeconds(0.6f);
		Assert.True(pos.position == new Vector3(6, 1, 0));

		// These switch only the Camera component's enabled flag.
		cam.TurnOffCam();
		Assert.False(camera.enabled);
		cam.TurnOnCam();
		Assert.True(camera.enabled);
	}

	/// <summary>
	/// A hit is scored into the data of the mode in play. In dual the player's and the rival's
	/// distances go to separate records. A hunting hit at 0.02 is a bullseye worth 14. In a friend
	/// match the score goes to the player whose turn it is and raises OnFriendScoreUpdate once.
	/// </summary>
	[Fact]
	public void HitsGoToTheScoresOfTheModeInPlay()
	{
		DataClass data = StartRound(DCGameMode.dual, 0);
		GameData g = data.gameData;
		Shoot(0.15f, 0);
		// The rival's arrow is fired below the centre, so only its distance of 0.55 reaches
		// rivalData.
		ArrowMove rival = TestScene.Arrow(new Vector3(0, -0.55f, 0));
		rival.isRivalArrow = true;
		g.currentFiredArrowModel = rival.gameObject;
		Host.Step(19);
		rival.SendMessage("OnTriggerEnter", TestScene.Target.GetComponent<Collider>());
		Assert.Equal(0.15f, g.playerData.GetDist(0), 2);
		Assert.Equal(0.55f, g.rivalData.GetDist(0), 2);

		// Each StartRound begins a fresh scene, so earlier hits do not carry into the next mode.
		data = StartRound(DCGameMode.hunting, 0);
		Shoot(0, 0.02f);
		Assert.Equal(14, data.gameData.playerAnimalData.GetScore(0));
		Assert.Equal(1, (int)data.gameData.playerAnimalData.bullsEyeCount);

		data = StartRound(DCGameMode.friend, 0);
		int raised = 0;
		data.gameData.OnFriendScoreUpdate.OnAction += () => raised++;
		// With currentFriendTurn set to 1, the 6 from the hit at 0.45 lands in slot 1 and slot 0
		// stays 0.
		data.gameData.currentFriendTurn = 1;
		Shoot(0.45f, 0);
		Assert.Equal(new[] { 0, 6 }, new[] { data.gameData.friendGameScore[0], data.gameData.friendGameScore[1] });
		Assert.Equal(1, raised);
	}

	/// <summary>
	/// The rival's gauge rises only after a start delay, and its shot is released once as RELEASE.
	/// The dual scoreboard takes the set points EndDualSet gives.
	/// </summary>
	[Fact]
	public void RivalReleasesOnceAfterItsDelayAndSetPointsReachTheScoreboard()
	{
		DataClass data = StartRound(DCGameMode.dual, 0);
		var rival = Show<RivalShot>(c => c.maxDelay = 1f);
		Host.StepSeconds(0.1f);
		// At 0.1 s the start delay has not passed, so the gauge has not moved.
		Assert.Equal(0f, rival.gauge.value);
		// The release comes 0.3 to maxDelay after twice startInterval: not before 0.7 s.
		Host.StepSeconds(0.5f);
		// At 0.6 s in all the gauge stands at 0.4, and no RELEASE has been sent yet.
		Assert.Equal(0.4f, rival.gauge.value, 2);
		Assert.DoesNotContain("RELEASE", TestScene.Storyboard.sentEvents);
		Host.StepSeconds(1f);
		// The earliest release is at 0.7 s, so twice startInterval is 0.4 s and the latest release
		// is 0.4 + maxDelay 1 = 1.4 s, inside the 1.6 s stepped. Single with an expected value
		// passes only if RELEASE appears once among the events.
		Assert.Single(TestScene.Storyboard.sentEvents, "RELEASE");

		// The board is shown after the rival's shot, so it takes only the set ended below.
		var board = Show<ScoreboardDualUI>();
		data.gameData.playerData.SetScore(0.01f);
		data.EndDualSet();
		// The player's 10 at 0.01 against no rival arrow wins the set 2 to 0.
		Assert.Equal("2", board.playerSetScoreText.text);
		Assert.Equal("0", board.rivalSetScoreText.text);
	}

	/// <summary>
	/// Single hits update the missions as they land and raise OnMissionStepChange once per hit.
	/// </summary>
	[Fact]
	public void SingleHitsAdvanceTheMissions()
	{
		DataClass data = StartRound(DCGameMode.single, 0);
		int raised = 0;
		data.gameData.OnMissionStepChange.OnAction += () => raised++;
		Shoot(0, 0.01f);
		Shoot(0, 0.25f);
		// Missions of season 0: one 10, three 8+, five 6+.
		var missions = data.gameData.currentSingleRound.missonInfo;
		Assert.True(missions[0].isClear);
		// Both the 10 and the hit at 0.25 count toward the 8+ mission, which needs three, so its
		// count is 2.
		Assert.Equal(2, missions[1].count);
		Assert.Equal(2, raised);
	}

	/// <summary>
	/// In can round 4 each of five arrows passes through two cans. Every can counts, making 10, but
	/// the storyboard gets one event per arrow. Before any clear, 10 cans give one coin, and cans
	/// record no distance.
	/// </summary>
	[Fact]
	public void BonusRoundCansCountPilesAndCoins()
	{
		DataClass data = StartRound(DCGameMode.single, 4);
		GameData g = data.gameData;
		// Cans are told apart by the Can tag on a collider. Each arrow hits the same can object
		// twice.
		var can = new GameObject("can") { tag = "Can" }.AddComponent<Collider>();
		int events = TestScene.Storyboard.sentEvents.Count;
		for(int i = 0; i < 5; i++)
		{
			ArrowMove arrow = TestScene.Arrow(Vector3.zero);
			Host.Step();
			// Through two cans: both count, the storyboard moves on once.
			arrow.SendMessage("OnCollisionEnter", new Collision(can));
			arrow.SendMessage("OnCollisionEnter", new Collision(can));
		}
		// Five new events, one for each arrow, although there were ten collisions.
		Assert.Equal(events + 5, TestScene.Storyboard.sentEvents.Count);
		Assert.Equal(10, (int)g.totalBreakPilesNum);
		Assert.Equal(10, g.BreakPilesNum);
		// No clears yet: 10 piles a coin.
		Assert.Equal(1, (int)g.getCoinInGame);
		// Cans add no entries to the player's distances.
		Assert.Empty(g.playerData.distList);
	}

	/// <summary>
	/// A hit leaves the arrow stuck in the target as its child. ResetRoundData then removes every
	/// fired arrow.
	/// </summary>
	[Fact]
	public void ResetRoundClearsTheFiredArrows()
	{
		DataClass data = StartRound(DCGameMode.single, 0);
		ArrowMove arrow = Shoot(0, 0.2f);
		Assert.Same(TestScene.Target.transform, arrow.transform.parent);
		data.ResetRoundData();
		// One frame is stepped before the search, because Unity destroys objects at the end of the
		// frame.
		Host.Step();
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<ArrowMove>());
	}

	/// <summary>
	/// The target scores by distance on its face plane and scales it by the target's size. It stays
	/// still in round 0 and moves in round 2. A reset back to round 0 returns it to (0, 0, 20).
	/// </summary>
	[Fact]
	public void TargetScoresOnItsFacePlaneAndMovesOnlyInMovingRounds()
	{
		DataClass data = StartRound(DCGameMode.single, 0);
		TargetControl target = TestScene.Target;
		// The 0.5 along z is dropped: a point at (0.3, 0.4) lies 0.5 from the centre.
		Assert.Equal(0.5f, target.GetDistance(new Vector3(0.3f, 0.4f, 19.5f)), 3);
		target.transform.localScale = new Vector3(2, 2, 2);
		// At scale 2 the same point measures 0.5 / 2 = 0.25.
		Assert.Equal(0.25f, target.GetDistance(new Vector3(0.3f, 0.4f, 20)), 3);
		// 0.25 scores 8, matching the 8+ mission hit in SingleHitsAdvanceTheMissions.
		Assert.Equal(8, target.GetScore(new Vector3(0.3f, 0.4f, 20)));
		Host.StepSeconds(1);
		Assert.Equal(0f, target.transform.position.x);

		// Round 2 of season 0 moves the target 1 either way at 0.5 a second.
		data.gameData.currentSingleRound = data.gameData.currentSingleSeason.roundInfo[2];
		// ResetShotEnvData is what applies the new round's movement.
		data.ResetShotEnvData();
		Host.StepSeconds(1);
		Assert.Equal(0.5f, target.transform.position.x, 2);
		Host.StepSeconds(4);
		// The target reaches 1 at 2 s and turns back at 0.5 a second. At 5 s in all it stands at 1
		// - 3 × 0.5 = -0.5.
		Assert.Equal(-0.5f, target.transform.position.x, 2);
		data.gameData.currentSingleRound = data.gameData.currentSingleSeason.roundInfo[0];
		data.ResetShotEnvData();
		// Going back to a still round puts the target at its home position right away, without
		// stepping.
		Assert.Equal(new Vector3(0, 0, 20), target.transform.position);
	}

	/// <summary>
	/// DialogueLoad shows the loaded save's coins. Load makes that same object the current
	/// userData, closes the dialog, and saves it, so a new start reads 777.
	/// </summary>
	[Fact]
	public void LoadedSaveBecomesTheCurrentSaveWhenConfirmed()
	{
		DataClass data = TestScene.Start();
		UserData loaded = new UserData();
		loaded.CoinNum = 777;
		var dlg = PrefabProvider.Instance.InstancePrefab("dlgLoad", null, "UIAnchor").GetComponent<DialogueLoad>();
		// The url argument is not part of any check here.
		dlg.Init("url", loaded);
		Assert.Equal("777", dlg.coinText.text);
		dlg.ButtonAct_Load();
		// Same checks reference identity, so the loaded object itself, not a copy, becomes the
		// current save.
		Assert.Same(loaded, data.userData);
		Assert.False(dlg.gameObject.activeSelf);
		Assert.Equal(777, TestScene.Start(Application.persistentDataPath).userData.CoinNum);
	}

	/// <summary>
	/// The save-and-load shortcut opens a Cloud Save dialog under the UI anchor, with its icon and
	/// only the first two buttons. The second button reads Cancel, and pressing it closes the
	/// dialog.
	/// </summary>
	[Fact]
	public void DialogueShowsItsButtonsAndAnswersThePress()
	{
		TestScene.Start();
		new GameObject("shortcut").AddComponent<SaveLoadShortcut>().ButtonActSaveLoad();
		Dialogue dlg = TestScene.UIAnchor.GetComponentInChildren<Dialogue>();
		Assert.Equal("Cloud Save", dlg.titleText.text);
		Assert.True(dlg.iconImage.gameObject.activeSelf);
		// Buttons 2 and 3 exist but stay hidden.
		Assert.Equal(new[] { true, true, false, false }, Array.ConvertAll(dlg.buttons, b => b.activeSelf));
		Assert.Equal("Cancel", dlg.buttonTexts[1].text);
		dlg.ButtonAct(1);
		Assert.False(dlg.gameObject.activeSelf);
	}
}
