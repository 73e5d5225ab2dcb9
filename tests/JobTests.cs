using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// One short test a job of ../shared/JOBS.md, through the scenes the example host builds.
public class JobTests {

	/// <summary>
	/// The first run plays four countdown sprites and then holds in WAITING behind the tutorial.
	/// After RETRY the stored flag is already 1, so the 4.1 s wait reaches PLAY with no tutorial
	/// pause.
	/// </summary>
	[Fact]
	public void StartRunCountsDownAndShowsTheTutorialOnTheFirstRunOnly () {
		Play.ToRoad("MODE1", false);
		List<string> sprites = new List<string>();
		// 200 samples of 0.02 s cover the 4 s countdown. Only changes of sprite are recorded, so
		// each face appears once, in order.
		for (int i = 0; i < 200; i++) {
			Game.Wait(0.02f);
			string s = Play.Get<UISprite>("CountDown").spriteName;
			if (sprites.Count == 0 || sprites[sprites.Count - 1] != s) {
				sprites.Add(s);
			}
		}
		Assert.Equal(new[] { "go_3", "go_2", "go_1", "go" }, sprites);
		Assert.True(Play.Shown("Tutorial"));
		Assert.Equal(GameState.WAITING, Play.Manager.gameState);
		// The tutorial holds the run in WAITING for about 3 s after "go".
		Game.Wait(3.1f);
		Assert.Equal(GameState.PLAY, Play.Manager.gameState);
		Assert.True(Play.Police.isRun);
		Assert.False(Play.Shown("Tutorial"));
		Assert.Equal(1, PlayerPrefs.GetInt("000000x12"));

		Game.Tap("PAUSE");
		Game.Tap("RETRY");
		Game.Wait(4.1f);
		Assert.Equal(GameState.PLAY, Play.Manager.gameState);
	}

	[Fact]
	public void DriveWithGasBrakeAndTilt () {
		Play.Road();
		CarControl car = Play.Car;
		float slow = car.speed;
		// Braking from the start keeps the speed at or below the start speed, with 1 of slack.
		Game.Hold("BRAKE", true);
		Game.Wait(0.5f);
		Assert.InRange(car.speed, 0f, slow + 1f);
		// A car dropped right on the player costs 20 of its 100 hp.
		Play.Spawn(0f, 0.5f);
		Game.Wait(0.1f);
		Assert.Equal(80, car.hp);
		Assert.InRange(car.speed, 0f, slow + 1f);
		Game.Hold("BRAKE", false);
		Game.Hold("GAS", true);
		// 11 s of gas reaches the 100 top speed exactly.
		Game.Wait(11f);
		Assert.Equal(100f, car.speed);
		car.SetCrossCarSpeedUp(3f);
		Game.Wait(2f);
		// The second call restarts the 3 s boost. The boost is still on 4 s after the first call
		// and ends by 5.1 s.
		car.SetCrossCarSpeedUp(3f);
		Game.Wait(2f);
		Assert.True(car.isCrossCarSpeedUp);
		Game.Wait(1.1f);
		Assert.False(car.isCrossCarSpeedUp);
		Game.Wait(1.5f);
		Game.Hold("GAS", false);
		Game.Hold("BRAKE", true);
		Game.Wait(0.5f);
		Assert.InRange(car.speed, 30f, 95f);
		// The back lights follow the brake button directly, with no delay.
		Assert.True(car.transform.FindChild("BackLightL").gameObject.activeSelf);
		Game.Hold("BRAKE", false);
		Assert.False(car.transform.FindChild("BackLightL").gameObject.activeSelf);
		Game.Tilt(1f);
		Game.Wait(1f);
		Game.Tilt(0f);
		// One second of full tilt ends at x = 3.2.
		Assert.Equal(3.2f, car.transform.position.x);
	}

	[Fact]
	public void CameraFollowsPullsBackAndKeepsTheChangedView () {
		Play.Road();
		FollowCamera cam = Play.Get<FollowCamera>("Main Camera");
		Assert.Equal(32f, cam.transform.rotation.eulerAngles.x, 1);
		Game.Hold("GAS", true);
		Game.Wait(1f);
		// The camera pulls back past 4 as speed builds and keeps that distance behind the car in
		// z.
		Assert.True(cam.distance > 4f);
		Assert.Equal(Play.Car.transform.position.z - cam.distance, cam.transform.position.z, 1);
		Game.Tap("CHANGE_CAM");
		Game.Wait(2f);
		Assert.Equal(1, cam.camIndex);
		Game.Tap("PAUSE");
		Game.Tap("RETRY");
		// The chosen view is stored before the reload and is applied by the new camera.
		Assert.Equal(1, PlayerPrefs.GetInt("000000x110"));
		Game.Wait(0.1f);
		Assert.Equal(1, Play.Get<FollowCamera>("Main Camera").camIndex);
	}

	[Fact]
	public void EndlessRoadMovesTheNextSegmentAhead () {
		Play.Road();
		// After 250 units the first segment, A, has been moved ahead of B and C.
		Play.Drive(250f);
		Assert.Equal(320f, GameObject.Find("Road1A(Clone)").transform.position.z);
		Assert.Equal(110f, GameObject.Find("Road1B(Clone)").transform.position.z);
		Assert.Equal(210f, GameObject.Find("Road1C(Clone)").transform.position.z);
	}

	[Fact]
	public void TrafficSpawnsAheadByMapAndGoesBackToThePool () {
		Play.Road("MODE1", true);
		Play.Car.hp = 100000;
		// Pooled traffic is named after the current map, and the plain names are never pooled.
		Assert.Contains(Play.Traffic.listCarOutRoad, c => c.name == "CarEnemy1 Map1");
		Assert.DoesNotContain(Play.Traffic.listCarOutRoad, c => c.name == "CarEnemy1");
		// A car parked where the first wave comes: the new cars beside it are pushed ahead.
		CarEnemyControl parked = Play.Spawn(-2.4f, 168f);
		parked.isStop = true;
		Play.Drive(100f);
		Assert.True(Play.Traffic.listCarInRoad.Count > 1);
		// The parked car is first in the list, so it is skipped. Every other car keeps more than 3
		// units from it in z.
		Assert.All(Play.Traffic.listCarInRoad.Skip(1), c => Assert.True(Mathf.Abs(c.transform.position.z - parked.transform.position.z) > 3f));
		GameObject first = Play.Traffic.listCarInRoad[1];
		float z = first.transform.position.z;
		Assert.True(z > Play.Car.transform.position.z);
		Game.Wait(0.5f);
		Assert.True(first.transform.position.z > z);
		bool moneyCar = false;
		// Up to 40 s (200 × 0.2 s) for the money car and its alert to appear together.
		for (int i = 0; i < 200 && !moneyCar; i++) {
			Game.Wait(0.2f);
			moneyCar = Play.Shown("AlertMoneyCar") && Play.Traffic.listCarInRoad.Any(c => c.name == "CarEnemy5 Tien");
		}
		Assert.True(moneyCar);
		GameObject alert = GameObject.Find("AlertMoneyCar");
		// The alert sits in the money car's lane, ahead of the player.
		Assert.Equal(Play.Traffic.listCarInRoad.First(c => c.name == "CarEnemy5 Tien").transform.position.x, alert.transform.position.x);
		Assert.True(alert.transform.position.z > Play.Car.transform.position.z);
		// By now the first car has gone back to the pool, stopped.
		Assert.Contains(first, Play.Traffic.listCarOutRoad);
		Assert.True(first.GetComponent<CarEnemyControl>().isStop);
	}

	[Fact]
	public void PoliceChasesAndCatchesAPlayerItPasses () {
		Play.Road("MODE1", false, true);
		Game.Wait(1f);
		Assert.True(Play.Shown("MapPolice"));
		// Braking hard on the left lets the police catch up and pass.
		Game.Tilt(-1f);
		Game.Hold("BRAKE", true);
		List<string> warnings = new List<string>();
		// Up to 40 s (2000 × 0.02 s), stopping once the state leaves PLAY. Each distinct warning
		// text is kept once.
		for (int i = 0; i < 2000 && Play.Manager.gameState == GameState.PLAY; i++) {
			Game.Wait(0.02f);
			if (Play.Shown("Warning") && !warnings.Contains(Play.Text("Warning"))) {
				warnings.Add(Play.Text("Warning"));
			}
		}
		Assert.Equal(new[] { "Warning 5", "Warning 4", "Warning 3", "Warning 2", "Warning 1" }, warnings);
		Assert.True(Play.Car.isCatched);
		Game.Wait(1.5f);
		Assert.True(Play.Shown("ResultDialog"));
	}

	[Fact]
	public void CrossingScoresAndACrashToZeroHpEndsTheRun () {
		Play.Road();
		CarControl car = Play.Car;
		Game.Hold("GAS", true);
		Game.Wait(8f);
		for (int i = 0; i < 3; i++) {
			// A car beside the player, in the other lane, is passed within 0.6 s. It scores at
			// least 20 once, then its score collider is switched off.
			CarEnemyControl other = Play.Spawn(2.4f, 10f);
			int score = car.score;
			Game.Wait(0.6f);
			Assert.False(other.transform.FindChild("AddScoreCollider").gameObject.activeSelf);
			Assert.True(car.score >= score + 20);
			Assert.True(Play.Shown("AddMoreScore(Clone)"));
			// Only the third crossing in a row starts the boost.
			Assert.Equal(i == 2, car.isCrossCarSpeedUp);
			Game.Wait(1f);
		}
		Play.Spawn(0f, 6f);
		Game.Wait(1f);
		Assert.Equal(80, car.hp);
		Assert.True(Play.Get<AudioSource>("CollisionSound").isPlaying);
		// With 20 hp, one more 20-damage crash kills the car. A crash ends the run as GAMEOVER,
		// not as a catch.
		car.hp = 20;
		Play.Spawn(0f, 6f);
		Game.Wait(1f);
		Assert.True(car.isDead);
		Game.Wait(0.5f);
		Assert.False(car.isCatched);
		Assert.Equal(GameState.GAMEOVER, Play.Manager.gameState);
		Assert.True(Play.Shown("ResultDialog"));
	}

	[Fact]
	public void ResultAddsTheMoneyToTheStoredTotal () {
		Play.Road("MODE5");
		PlayerPrefs.SetInt("000000x20", 1000);
		Game.Hold("GAS", true);
		Game.Wait(15f);
		Game.Tap("STOP");
		Game.Wait(2f);
		int total = int.Parse(Play.Text("TotalMoney"));
		// Total money = score / 10 + max-speed money + bonus-car money. The total is added to the
		// 1000 already stored.
		Assert.Equal(Play.Car.score / 10 + int.Parse(Play.Text("MaxSpeedMoney")) + int.Parse(Play.Text("BonusCarMoney")), total);
		Assert.True(int.Parse(Play.Text("MaxSpeedMoney")) > 0);
		Assert.Equal(1000 + total, PlayerPrefs.GetInt("000000x20"));
		Assert.True(Play.Shown("RETRY") && Play.Shown("MAINMENU"));
		Assert.False(Play.Shown("NEXT"));
	}

	[Fact]
	public void PauseResumeRetryAndMenu () {
		Play.Road();
		Game.Hold("GAS", true);
		Game.Wait(1f);
		Game.Tap("PAUSE");
		float z = Play.Car.transform.position.z;
		Game.Wait(1f);
		// While paused the car does not move at all.
		Assert.Equal(z, Play.Car.transform.position.z);
		Game.Tap("RESUME");
		Game.Wait(0.5f);
		Assert.True(Play.Car.transform.position.z > z);
		GameObject player = GameObject.Find("Player");
		Game.Tap("PAUSE");
		Game.Tap("RETRY");
		Assert.Equal("Road", Application.loadedLevelName);
		// RETRY reloads the scene, so the old player object is destroyed and the time scale is
		// back at 1.
		Assert.True(player == null);
		Assert.Equal(1f, Time.timeScale);
		Game.Tap("PAUSE");
		GameObject sound = GameObject.Find("SoundManager");
		Game.Tap("MAINMENU");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// MAINMENU destroys this scene's sound manager, and the menu shows its own.
		Assert.True(sound == null);
		Assert.True(Play.Shown("SoundManager"));
	}

	[Fact]
	public void MissionModeShowsTheMissionAndItsResult () {
		Play.ToRoad("MODE3");
		MissionManager mm = Play.Get<MissionManager>("MissionManager");
		JSONObject mission = Play.Field<JSONObject>(mm, "missionData")[mm.missionId];
		Assert.Equal("REWARD " + mission["reward"].n, Play.Text("MissionReward"));
		Assert.StartsWith(mission["decription_start"].str, Play.Text("MissionDescription"));
		Assert.EndsWith(mission["decription_end"].str, Play.Text("MissionDescription"));
		Game.Tap("START_MISSION");
		Assert.Equal(1f, Time.timeScale);
		Game.Wait(6f);
		Assert.Equal(GameState.PLAY, Play.Manager.gameState);
		Assert.StartsWith("! ", Play.Text("MissionValue"));
		// A failed mission pays 0, and the stored count stays at its default of 5.
		Play.Car.SetGameOver(0f, false, true);
		Game.Wait(2f);
		Assert.Equal("MISSION FAILED", Play.Text("MissionResultTitle"));
		Assert.Equal("0", Play.Text("MissionRewardMoney"));
		Assert.Equal(5, PlayerPrefs.GetInt("000000x81", 5));
	}

	[Fact]
	public void PoliceLevelsEscapeThenContinueAgainstAStrongerPolice () {
		Play.Road("MODE4", false, true);
		Game.Wait(1f);
		// The level title is not shown before 1 s but is by 2.6 s.
		Assert.False(Play.Shown("LevelTitle"));
		Game.Wait(1.6f);
		Assert.Equal("LEVEL 1", Play.Text("LevelTitle"));
		Escape();
		Assert.Equal(1, Play.Car.escapeNum);
		Game.Tap("NEXT");
		// Continuing after an escape offers a 1.5 times bonus.
		Assert.Equal("X1.5 Bonus", Play.Text("ContinuesBonus"));
		Game.Tap("CONTINUES");
		Assert.Equal(GameState.PLAY, Play.Manager.gameState);
		Assert.False(Play.Shown("Dialog"));
		// The police returns 30 s later at level 2, with 75 hp and 20 damage.
		Game.Wait(30f);
		Assert.Equal("LEVEL 2", Play.Text("LevelTitle"));
		Assert.Equal(2, Play.Police.lv);
		Assert.Equal(75, Play.Police.hp);
		Assert.Equal(20, Play.Police.damage);
	}

	// The police hits a traffic car with its last hp.
	internal static void Escape () {
		// A traffic hit costs the police 25 hp, so this one hit empties it.
		Play.Police.hp = 25;
		Play.PoliceHit();
		Game.Wait(2f);
		Assert.True(Play.Shown("NEXT"));
	}

	[Fact]
	public void EarnMoneyDollarsAheadPickUpAndStop () {
		Play.Road("MODE5");
		Assert.True(Play.Shown("GenDolar") && Play.Shown("STOP"));
		Game.Hold("GAS", true);
		Game.Wait(8f);
		Assert.Contains(Host.Objects, o => o.name == "Dolar(Clone)" && o.transform.position.z > Play.Car.transform.position.z);
		GameObject dolar = Host.Objects.First(o => o.name == "Dolar(Clone)" && o.transform.position.z > Play.Car.transform.position.z);
		int bonus = Play.Field<int>(Play.Car, "bonus");
		// A dollar 2 units ahead is picked up within 0.1 s. It is parked at z = -300 for reuse and
		// adds 10 to the bonus.
		dolar.transform.position = Play.Car.transform.position + new Vector3(0, 0.5f, 2f);
		Game.Wait(0.1f);
		Assert.Equal(-300f, dolar.transform.position.z);
		Assert.Equal(bonus + 10, Play.Field<int>(Play.Car, "bonus"));
		Game.Tap("STOP");
		Game.Wait(1.5f);
		Assert.Equal(Play.Field<int>(Play.Car, "bonus").ToString(), Play.Text("BonusCarMoney"));
	}

	[Fact]
	public void HelpMeContinuesTheRunOnce () {
		Play.Road("MODE5");
		Game.Tap("STOP");
		Game.Wait(1f);
		Assert.True(Play.Shown("HELP_ME"));
		// HELP_ME works once. The second stop goes straight to the result, with neither HELP_ME
		// nor RETRY.
		Game.Tap("HELP_ME");
		Assert.Equal(GameState.PLAY, Play.Manager.gameState);
		Assert.False(Play.Car.isHelp);
		Assert.Equal(1, PlayerPrefs.GetInt("000000x111"));
		Assert.False(Play.Shown("FbWatting"));
		Game.Tap("STOP");
		Game.Wait(1f);
		Assert.True(Play.Shown("ResultDialog"));
		Assert.False(Play.Shown("HELP_ME"));
		Assert.False(Play.Shown("RETRY"));
	}

	[Fact]
	public void LoadingOverlayShowsATipAndGoesAfterTheLoad () {
		Play.Start();
		Game.Tap("MAP1");
		Game.Tap("NEXT");
		Game.Tap("MODE1");
		Assert.Equal("Road", Application.loadedLevelName);
		Assert.StartsWith("Tip: ", GUI.labels.Single());
		Assert.True(Play.Shown("Loading"));
		// The tip is drawn through GUI labels and is gone with the overlay after 0.32 s.
		Game.Wait(0.32f);
		Assert.False(Play.Shown("Loading"));
		Assert.Empty(GUI.labels);
	}

	[Fact]
	public void MapSelectLocksByCarsOwned () {
		Play.Start();
		Game.Tap("MAP3");
		Assert.False(Play.Get<UIButton>("NEXT").isEnabled);
		Assert.Equal("Need 5 cars to unlock", Play.Text("UnlockText"));
		Assert.Equal(1, PlayerPrefs.GetInt("000000x30", 1));
		for (int i = 2; i <= 5; i++) {
			PlayerPrefs.SetInt("000000x2" + i, 1);
		}
		// With the four flags set to 1, the count reaches the five cars the map asks for.
		Game.Tap("MAP3");
		Assert.Equal(3, PlayerPrefs.GetInt("000000x30"));
		Assert.Equal("Escape bonus 200", Play.Text("BonusText"));
		Assert.False(Play.Shown("UnlockText"));
		Game.Tap("NEXT");
		Assert.Equal("picture_road_3", Play.Get<UISprite>("RoadPicture").spriteName);
		Assert.Equal("5", Play.Text("Number"));
		Game.Tap("BACK");
		Assert.True(Play.Shown("SelectMap"));
	}

	[Fact]
	public void ModeSelectSavesTheModeAndLoadsTheRoad () {
		Play.Start();
		PlayerPrefs.SetInt("000000x81", 0);
		Game.Tap("NEXT");
		// A stored count of 0 disables MODE3.
		Assert.False(Play.Get<UIButton>("MODE3").isEnabled);
		Assert.False(Play.Shown("Number"));
		Game.Tap("MODE5");
		Assert.True(Play.Shown("DialogVideo"));
		Game.Tap("CANCEL");
		Assert.False(Play.Shown("DialogVideo"));
		Game.Tap("MODE5");
		// After the video, MODE5 needs no dialog and loads the road directly.
		Game.Tap("SHOW_VIDEO");
		Assert.False(Play.Shown("DialogVideo"));
		Assert.Equal("SelectCar", Application.loadedLevelName);
		Game.Tap("MODE5");
		Assert.Equal(5, PlayerPrefs.GetInt("000000x50"));
		Assert.Equal("Road", Application.loadedLevelName);
	}

	[Fact]
	public void BackKeyStepsBackToTheMainMenu () {
		Play.Start();
		Game.Tap("NEXT");
		// Each back step goes one screen toward the main menu: road select, map select, car
		// select, menu.
		Game.Back();
		Assert.True(Play.Shown("SelectMap"));
		Assert.False(Play.Shown("SelectRoad"));
		Game.Back();
		Assert.True(Play.Shown("SelectCarUI"));
		Assert.Equal(1, Play.Get<SelectCarManager>("SelectCarManager").backState);
		Game.Back();
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void PurchaseGrantsNothingUnpaidAndTheProductOncePaid () {
		Play.Start();
		Game.Tap("Buy50kBtn");
		Assert.False(Play.Shown("Purchase_Watting_Bg"));
		// An unpaid answer grants nothing and leaves no waiting overlay.
		Assert.Equal(0, PlayerPrefs.GetInt("000000x20"));
		Assert.Equal("0", Play.Text("TotalMoney"));
		GoogleIAB.answerPaid = true;
		Game.Tap("Buy50kBtn");
		Assert.Equal(50000, PlayerPrefs.GetInt("000000x20"));
		Assert.Equal("50000", Play.Text("TotalMoney"));
	}

	[Fact]
	public void SoundPlaysEffectsAndMutesEngineAndSirenWhenOff () {
		Play.Start();
		Assert.True(Play.Get<AudioSource>("BGM").isPlaying);
		Game.Tap("MAP1");
		Assert.True(Play.Get<AudioSource>("ButtonSound").isPlaying);
		// With this flag set to 0, buttons stay silent, the engine volume is 0 and the siren
		// source is off. Gameplay music still plays.
		PlayerPrefs.SetInt("000000x11", 0);
		Play.Get<AudioSource>("ButtonSound").Stop();
		Game.Tap("NEXT");
		Assert.False(Play.Get<AudioSource>("ButtonSound").isPlaying);
		Game.Tap("MODE1");
		Game.Wait(0.1f);
		Assert.False(Play.Get<AudioSource>("BGM").isPlaying);
		Assert.Equal(0f, Play.Get<AudioSource>("Player").volume);
		Assert.False(Play.Get<AudioSource>("Police").enabled);
		Assert.True(Play.Get<AudioSource>("GameplayBGM").isPlaying);
	}

	[Fact]
	public void SceneHelpersDoWhatTheirCommentsSay () {
		Play.Road("MODE1", false, true);
		GameObject cone = GameObject.Find("Cone");
		Game.Tilt(1f);
		Play.Drive(cone.transform.position.z + 2f);
		// A hit cone drops its collider, turns on gravity and takes a forward impulse of 10.
		Assert.False(cone.GetComponent<BoxCollider>().enabled);
		Assert.True(cone.GetComponent<Rigidbody>().useGravity);
		Assert.Equal(10f, cone.GetComponent<Rigidbody>().impulse.z);
		Assert.Equal(Play.Police.transform.position.z, GameObject.Find("PoliceLight").transform.position.z);
		FollowObj light = GameObject.Find("PoliceLight").GetComponent<FollowObj>();
		System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
		// With x following off, the light keeps its x whatever the x offset.
		typeof(FollowObj).GetField("xFollow", flags).SetValue(light, false);
		typeof(FollowObj).GetField("offSet", flags).SetValue(light, new Vector2(1f, 0));
		float x = light.transform.position.x;
		Game.Wait(0.1f);
		Assert.Equal(x, light.transform.position.x);
		Assert.Equal(90f, GameObject.Find("Shadow").transform.rotation.eulerAngles.x, 1);
		GameObject spark = (GameObject)Object.Instantiate(Play.Field<GameObject>(Play.Police, "sparkPrefab"), Vector3.zero, Quaternion.identity);
		GameObject escaped = Play.Field<GameObject>(Play.Police, "escapedEffect");
		escaped.SetActive(true);
		Game.Wait(1.1f);
		Assert.True(spark == null);
		// The escaped effect faces the camera, so both vectors have the same x/z slope.
		Vector3 look = escaped.transform.rotation * Vector3.forward;
		Vector3 toCamera = Camera.main.transform.position - escaped.transform.position;
		Assert.Equal(toCamera.x / toCamera.z, look.x / look.z, 2);
	}
}
