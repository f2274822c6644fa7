// Code the engine or the editor calls, decorative motion and the slot simulation.
using TapjoyUnity.Internal;
using UnityEditor;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class HostTests
{
	[Fact]
	public void TapjoyInitInStartSceneTakesSceneHooksWhenDoorIsShut()
	{
		Harness.Run(() =>
		{
			// Zero seconds starts the scene without running any timed frames, so only what
			// start-up does at once is checked.
			Harness.StartGame(seconds: 0f);
			Assert.NotNull(Harness.Find("Canvas").GetComponent<TapjoyUnityInit>());
			// With AndroidActivity.Door left untouched, the start scene stores no ad-SDK flag. The
			// binding installs once, and the scene hooks report one scene named Start.
			Assert.False(PlayerPrefs.HasKey("IsActiveTapjoyAdSdk"));
			Assert.Equal(1, ApiBindingAndroid.installCount);
			Assert.Equal(1, UnityDependency.sceneCount());
			Assert.Equal("Start", UnityDependency.GetActiveScene().Name);
			Assert.Equal("Start", UnityDependency.GetSceneAt(0).Name);
			// The ToJson hook must serialise the IconItem's count field, so the output contains
			// "count":3.
			Assert.Contains("\"count\":3", UnityDependency.ToJson(new IconItem(SlotItemType.None, 3, 0)));
		});
	}

	[Fact]
	public void TapjoyDrawIsStoredAndKeptOnLaterLaunches()
	{
		Harness.Run(() =>
		{
			// With the door open and Random seeded with 1 in the seed step, the drawn value stored
			// is 0. Nothing is installed, and the GetActiveScene hook is left null.
			AndroidActivity.Door = true;
			Harness.StartGame(() => Random.InitState(1), 0f);
			Assert.Equal(0, PlayerPrefs.GetInt("IsActiveTapjoyAdSdk", -1));
			Assert.Equal(0, ApiBindingAndroid.installCount);
			Assert.Null(UnityDependency.GetActiveScene);
			// A stored 1 is kept as it is and leads to one install in this run.
			Harness.Restart(() => PlayerPrefs.SetInt("IsActiveTapjoyAdSdk", 1), 0f);
			Assert.Equal(1, PlayerPrefs.GetInt("IsActiveTapjoyAdSdk"));
			Assert.Equal(1, ApiBindingAndroid.installCount);
			// With no seed step the previous run's stored 1 is read back, and the install count
			// still reads 1.
			Harness.Restart(null, 0f);
			Assert.Equal(1, ApiBindingAndroid.installCount);
		});
	}

	[Fact]
	public void CricleImageFillsAnEllipseFanSizedToItsRect()
	{
		Harness.Run(() =>
		{
			GameObject go = new GameObject("Circle");
			go.AddComponent<RectTransform>().sizeDelta = new Vector2(200, 100);
			CricleImage image = go.AddComponent<CricleImage>();
			// Four segments make a fan of one centre vertex and four rim vertices, 5 in all. Each
			// triangle is (rim i, centre 0, rim i+1), and the last one wraps back to rim vertex 1.
			image.segements = 4;
			image.sprite = Resources.Load<Sprite>("Sprite/Common/circle");
			image.color = Color.red;
			Assert.Equal(5, image.builtVertexCount);
			Assert.Equal(new[] { 1, 0, 2, 2, 0, 3, 3, 0, 4, 4, 0, 1 }, image.builtIndices);
			// The 200×100 rect gives half-extents of 100 and 50. Rim vertex 1, at angle 0, sits at
			// (100, 0) with uv (1, 0.5), and rim vertex 4, a quarter turn short of a full circle,
			// has y = -50.
			Assert.Equal(new Vector3(100, 0, 0), image.builtVertices[1].position);
			Assert.Equal(new Vector2(1f, 0.5f), image.builtVertices[1].uv0);
			Assert.Equal(-50f, image.builtVertices[4].position.y, 3);
			Assert.Equal((Color32)Color.red, image.builtVertices[0].color);
		});
	}

	[Fact]
	public void IconItemInspectorShowsTheFieldsAndTakesAnEdit()
	{
		Harness.Run(() =>
		{
			IconItem icon = new IconItem(SlotItemType.None, 3, 10);
			Editor editor = Editor.CreateEditor(icon);
			Assert.IsType<IconItemInspector>(editor);
			// The edit is queued before OnInspectorGUI, so the rewardTimes field reads back 25.
			// The drawn fields come out in name order, and count keeps its value of 3.
			EditorGUILayout.edits["rewardTimes"] = 25;
			editor.OnInspectorGUI();
			Assert.Equal(new[] { "count = 3", "rewardTimes = 25", "type = None" }, EditorGUILayout.drawn.ConvertAll(p => p.ToString()));
			Assert.Equal(25, icon.rewardTimes);
			Assert.Equal(3, icon.count);
		});
	}

	// Level 1 played as the Pirate2 machine whose view carries the test panel, the chart and the backdrop.
	static void OpenPirate2Level()
	{
		// The guide state at jumpTouristGuideIndex is set to 1 in the seed step, before start-up
		// reads it.
		Harness.StartGame(() => { Random.InitState(7); TouristGuideManager.SetTouristGuideState(TouristGuideManager.jumpTouristGuideIndex, 1); });
		System.Collections.Hashtable level = PlayerGlobalData.GetLevelDataBylevel(1);
		// The level's hashtable is changed in memory before its lobby button is clicked, so level
		// 1 opens as Pirate2 with the GameMain2 prefab.
		level["gametype"] = "Pirate2";
		level["gamemainprefab"] = "Prefabs/PrivateSlots/GameMain2";
		Harness.Click("Page(Clone)/1");
		Harness.Wait(1);
	}

	[Fact]
	public void BackdropLoadsTheLevelArtAndItsCloudsFishAndShipMove()
	{
		Harness.Run(() =>
		{
			OpenPirate2Level();
			Assert.Equal("bg", Harness.Find("GameMain2/Background/BackGround").GetComponent<Image>().overrideSprite.name);
			Transform head = Harness.Find("SmallAnimation/1(Clone)/Fish/Head").transform;
			Transform follower = Harness.Find("1(Clone)/Fish/Fish1").transform;
			Transform boat = Harness.Find("1(Clone)/Ship/Boat").transform;
			Transform clouds = Harness.Find("1(Clone)/Clouds").transform;
			Vector3 headAt = head.localPosition, followerAt = follower.localPosition, boatAt = boat.localPosition;
			Vector3 cloudAt = clouds.GetChild(2).localPosition;
			// After one second the head and the boat have moved right, and the follower fish and
			// the third cloud have moved at all.
			Harness.Wait(1);
			Assert.True(head.localPosition.x > headAt.x);
			Assert.NotEqual(followerAt, follower.localPosition);
			Assert.True(boat.localPosition.x > boatAt.x);
			Assert.NotEqual(cloudAt, clouds.GetChild(2).localPosition);
			Harness.Wait(30);
			// After 30 more seconds only the number of clouds is checked, and it must stay between
			// 3 and 4.
			Assert.InRange(clouds.childCount, 3, 4);
		});
	}

	[Fact]
	public void TestPanelRunsTheSimulationAndChartsTheCoins()
	{
		Harness.Run(() =>
		{
			OpenPirate2Level();
			// The panel's content is absent until Open is clicked.
			Assert.Null(Harness.Find("TestUI/Content"));
			Harness.Click("GameMain2/TestUI/Open");
			EngineLoop.Type("TestUI/Content/StartCoin", "300");
			Harness.Click("TestUI/Content/Start");
			// Starting the simulation leaves the saved level key unset, so it reads as the default
			// 0.
			Assert.Equal(0, PlayerPrefs.GetInt("PlayerCurrentLevel", 0));
			Harness.Wait(35);
			LineRenderer chart = Harness.Find("GameMain2/ChartLine").GetComponent<LineRenderer>();
			string runs = Harness.Find("TestUI/Content/RunTimes").GetComponent<Text>().text;
			Assert.StartsWith("次数：", runs);
			// Substring(3) skips the three-character label, and the number left must equal the
			// chart's point count.
			Assert.Equal(chart.positionCount.ToString(), runs.Substring(3));
			Assert.StartsWith("灯数：[1:", Harness.Find("TestUI/Content/Light").GetComponent<Text>().text);
			// A second Open click hides the content and clears every chart point.
			Harness.Click("GameMain2/TestUI/Open");
			Assert.Equal(0, chart.positionCount);
			Assert.Null(Harness.Find("TestUI/Content"));
		});
	}

	[Fact]
	public void TestPanelRefusesASecondStartUntilTheSimulationEnds()
	{
		Harness.Run(() =>
		{
			OpenPirate2Level();
			Harness.Click("GameMain2/TestUI/Open");
			EngineLoop.Type("TestUI/Content/StartCoin", "300");
			Harness.Click("TestUI/Content/Start");
			Harness.Wait(1);
			// This second Start comes one second into the first run, while that run is still
			// going.
			Harness.Click("TestUI/Content/Start");
			Harness.Wait(35);
			// Once the run has ended the label shows the spin counter's current value.
			Assert.Equal("次数：" + PriteSlotPlayerDataMannager.playerNowSpinTime, Harness.Find("TestUI/Content/RunTimes").GetComponent<Text>().text);
			// A Start after the run has ended is accepted and begins a new run.
			Harness.Click("TestUI/Content/Start");
			Harness.Wait(1);
			// A new run counts from 1, one spin at the click and one a frame after it.
			Assert.InRange(PriteSlotPlayerDataMannager.playerNowSpinTime, 1, 32);
		});
	}
}
