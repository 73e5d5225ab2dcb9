/*
 * Checks game rules end to end by building a scene through the Play helpers, seeding PlayerPrefs,
 * advancing time with Game.Wait and driving input with Game.Tap and Game.Hold, then asserting on
 * component fields, UI labels and stored prefs. Every test shares the same scene objects, found by
 * name, and the same PlayerPrefs, so each one seeds the keys it later reads back. Result and
 * Mission are setup helpers that leave a road loaded in a known state for the test that called
 * them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules, branches and error paths the jobs rest on.
public class RuleTests {

	/// <summary>
	/// Loads the MODE5 road, stores the given map and mode, zeroes the pref that later has to equal
	/// totalMoney, then forces GAMEOVER and activates the dialog so a test can call SetupResult
	/// directly.
	/// </summary>
	static DialogSystem Result (int map, int mode) {
		Play.Road("MODE5");
		PlayerPrefs.SetInt("000000x30", map);
		PlayerPrefs.SetInt("000000x50", mode);
		PlayerPrefs.SetInt("000000x20", 0);
		GameObject.Find("GameManager").GetComponent<GameManager>().gameState = GameState.GAMEOVER;
		DialogSystem ds = Play.Field<DialogSystem>(Play.Car, "dialogSystem");
		ds.gameObject.SetActive(true);
		return ds;
	}

	[Fact]
	public void ResultMoneyTakesTheMapEscapeBonusAndTheModeBonus () {
		DialogSystem ds = Result(4, 1);
		ds.SetupResult(true, 1000, 7, 30, 2);
		// Map 4 with mode 1 expects 100 + 7 + 30 + 2 * (500 + 300) = 1737: the three SetupResult
		// amounts, plus the mode and map bonuses multiplied by the last argument, 2.
		Assert.Equal(100 + 7 + 30 + 2 * (500 + 300), ds.totalMoney);
		Assert.Equal(ds.totalMoney, PlayerPrefs.GetInt("000000x20"));

		ds = Result(2, 2);
		ds.SetupResult(true, 1000, 0, 0, 1);
		// Map 2 with mode 2 and no extras: 2 * (100 + 600) = 1400, which is the same figure the
		// TotalMoney label must show.
		Assert.Equal(2 * (100 + 600), ds.totalMoney);
		// Gives the result panel time to fill its labels before they are read.
		Game.Wait(2.6f);
		Assert.Equal("X2", Play.Text("XBonus"));
		Assert.Equal("1400", Play.Text("TotalMoney"));
	}

	[Fact]
	public void ModeFourEscapeOffersNextAndBanksOnlyThroughTheMenu () {
		Play.Road("MODE4", false, true);
		// Zeroed first, so the pref can only reach total through the MAINMENU tap and not through
		// the escape itself.
		PlayerPrefs.SetInt("000000x20", 0);
		JobTests.Escape();
		Assert.Equal(0, PlayerPrefs.GetInt("000000x20"));
		Assert.False(Play.Shown("RETRY"));
		int total = Play.Field<DialogSystem>(Play.Car, "dialogSystem").totalMoney;
		Assert.True(total >= 500);
		Game.Tap("NEXT");
		Game.Tap("MAINMENU");
		Assert.Equal(total, PlayerPrefs.GetInt("000000x20"));
	}

	/// <summary>
	/// Enters MODE3, starts the mission and waits 4.5 s before returning the MissionManager found
	/// by name.
	/// </summary>
	static MissionManager Mission () {
		Play.ToRoad("MODE3");
		Game.Tap("START_MISSION");
		Game.Wait(4.5f);
		return Play.Get<MissionManager>("MissionManager");
	}

	[Fact]
	public void MissionCompletesOnItsValueAndCountsDownTheMissionsLeft () {
		MissionManager mm = Mission();
		Assert.False(mm.missionComplete);
		// Mission 0 with value 200 is enough to complete it within a single 0.1 s tick.
		mm.missionId = 0;
		mm.currentValue = 200;
		Game.Wait(0.1f);
		Assert.True(mm.missionComplete);
		Play.Car.SetGameOver(0f, false, true);
		Game.Wait(2f);
		Assert.Equal("MISSION COMPLETED", Play.Text("MissionResultTitle"));
		Assert.Equal(mm.missionReward.ToString(), Play.Text("MissionRewardMoney"));
		// After one completion this pref reads 4, and RETRY is offered.
		Assert.Equal(4, PlayerPrefs.GetInt("000000x81"));
		Assert.True(Play.Shown("RETRY"));

		// Setting it to 1 makes the next mission the last one.
		PlayerPrefs.SetInt("000000x81", 1);
		Game.Tap("RETRY");
		Game.Wait(0.1f);
		mm = Play.Get<MissionManager>("MissionManager");
		Game.Tap("START_MISSION");
		Game.Wait(4.5f);
		Assert.True(Play.Shown("BonusLastMission"));
		// The last mission's reward is the missionData entry's reward plus 5000, and completing it
		// drops the pref to 0 and disables RETRY.
		Assert.Equal(Play.Field<JSONObject>(mm, "missionData")[mm.missionId]["reward"].n + 5000, mm.missionReward);
		mm.missionId = 0;
		mm.currentValue = 200;
		Play.Car.SetGameOver(0f, false, true);
		Game.Wait(2f);
		Assert.Equal(0, PlayerPrefs.GetInt("000000x81"));
		Assert.False(Play.Get<UIButton>("RETRY").isEnabled);
	}

	[Fact]
	public void MissionValuesFollowTheRun () {
		MissionManager mm = Mission();
		CarControl car = Play.Car;
		mm.missionId = 2;
		Game.Hold("GAS", true);
		Game.Wait(5f);
		Play.Spawn(2.4f, 5f);
		Game.Wait(1f);
		// With the gas held, a car spawned at x 2.4 moves mission 2 to 1.
		Assert.Equal(1, mm.currentValue);
		mm.missionId = 5;
		mm.currentValue = 9;
		Play.Spawn(0f, 5f);
		Game.Wait(1f);
		// For mission 5, a car spawned at x 0 resets the value from 9 to 0.
		Assert.Equal(0, mm.currentValue);
	}

	[Fact]
	public void MapGatesCountEveryOwnedCar () {
		Play.Start();
		Game.Tap("MAP2");
		// MAP2 stays locked until the two extra owned-car prefs below are set, and only then does
		// the selection pref become 2.
		Assert.Equal("Need 3 cars to unlock", Play.Text("UnlockText"));
		PlayerPrefs.SetInt("000000x210", 1);
		PlayerPrefs.SetInt("000000x22", 1);
		Game.Tap("MAP2");
		Assert.Equal(2, PlayerPrefs.GetInt("000000x30"));
		Assert.Equal("Escape bonus 100", Play.Text("BonusText"));
		Game.Tap("MAP4");
		Assert.Equal("Need 7 cars to unlock", Play.Text("UnlockText"));
		Assert.Equal("Escape bonus 300", Play.Text("BonusText"));
		// Tapping the locked MAP4 shows its text but leaves the selection at 2.
		Assert.Equal(2, PlayerPrefs.GetInt("000000x30"));
		Game.Tap("MAP1");
		Assert.True(Play.Get<UIButton>("NEXT").isEnabled);
		Assert.Equal(1, PlayerPrefs.GetInt("000000x30"));
	}

	[Fact]
	public void UnknownCarIdGetsCarOnesStats () {
		// Id 42 falls back to Car1 with hp 100, while id 9 gives Car10.
		CarListData.CarData car = new CarListData().GetCarData(42);
		Assert.Equal("Car1", car.carName);
		Assert.Equal(100, car.hp);
		Assert.Equal("Car10", new CarListData().GetCarData(9).carName);
	}

	[Fact]
	public void PaidPurchasesGrantEachProduct () {
		Play.Start();
		// With answerPaid set, each tap grants the product, so two 500k buys total 1000000.
		GoogleIAB.answerPaid = true;
		Game.Tap("Buy500kBtn");
		Game.Tap("Buy500kBtn");
		Assert.Equal(1000000, PlayerPrefs.GetInt("000000x20"));
		Assert.Equal("1000000", Play.Text("TotalMoney"));
		Game.Tap("UnlockAllCarsBtn");
		Assert.False(Play.Get<UIButton>("UnlockAllCarsBtn").isEnabled);
		Game.Tap("MAP4");
		Assert.Equal(4, PlayerPrefs.GetInt("000000x30"));
		Game.Tap("RemoveAdsBtn");
		Assert.Equal(1, PlayerPrefs.GetInt("000000x100"));
		Assert.True(GameObject.Find("AdManager").GetComponent<AdManager>().remove_ads);
		Assert.False(Play.Shown("RemoveAdsBtn"));
		Assert.False(Play.Shown("Purchase_Watting_Bg"));
	}

	[Fact]
	public void PoliceLosesHpOnTrafficAndReturnsThirtySecondsAfterAnEscape () {
		Play.Road("MODE1", false, true);
		// The first hit leaves the police hp at 25 and the second brings it to 0, which counts one
		// escape and adds at least 200 score while play continues.
		Play.PoliceHit();
		Assert.Equal(25, Play.Police.hp);
		Game.Wait(2.1f);
		// Checked as a range, not an exact value.
		Assert.InRange(Play.Get<UISlider>("PoliceHp").value, 0.4f, 0.9f);
		int score = Play.Car.score;
		Play.PoliceHit();
		Assert.Equal(0, Play.Police.hp);
		Assert.True(Play.Car.score >= score + 200);
		Assert.Equal(1, Play.Car.escapeNum);
		Assert.True(Play.Car.isCrossCarSpeedUp);
		Assert.Equal(GameState.PLAY, Play.Manager.gameState);
		Game.Wait(30f);
		Assert.True(Play.Police.isRun);
		Assert.Equal(50, Play.Police.hp);
		// After 30 s the police is running again with hp 50, placed 100 units behind the car in z.
		Assert.Equal(Play.Car.transform.position.z - 100f, Play.Police.transform.position.z, 0);
	}

	[Fact]
	public void TrafficFollowsASlowerCarAndChangesLane () {
		Play.Road();
		CarEnemyControl turner = Play.Spawn(-2.4f, 25f);
		turner.canTurn = true;
		// The target is read before the wait, then it must differ from the spawn lane and be
		// reached within 2 s.
		float target = Play.Field<float>(turner, "targetPosX");
		Game.Wait(2f);
		Assert.NotEqual(-2.4f, target);
		Assert.Equal(target, turner.transform.position.x);
		CarEnemyControl back = Play.Spawn(0.8f, 20f);
		CarEnemyControl front = Play.Spawn(0.8f, 22f);
		Game.Wait(0.1f);
		// A car spawned 2 units behind another in the same lane matches its speed minus 5.
		Assert.Equal(front.speed - 5, back.speed);
	}

	[Fact]
	public void TrafficPoolIsReusedByName () {
		Play.Road("MODE1", true);
		// Raised so that crashes during the 2000-unit drive do not end the run.
		Play.Car.hp = 100000;
		int pooled = Play.Traffic.listCarOutRoad.Count + Play.Traffic.listCarInRoad.Count;
		Play.Drive(2000f, 60f);
		Assert.Equal(pooled, Play.Traffic.listCarOutRoad.Count + Play.Traffic.listCarInRoad.Count);
		// The pool size and the Enemy-tagged object count stay unchanged, so no cars are added
		// during the drive.
		Assert.Equal(pooled, Host.Objects.Count(o => o.CompareTag("Enemy")));
	}

	[Fact]
	public void NitroEndsAfterTheCarsTimeAndTheButtonComesBack () {
		Play.Start();
		// Selects Car6 with this pref set to 1, and traffic and police are disabled so nothing
		// else changes the speed.
		PlayerPrefs.SetString("000000x40", "Car6");
		PlayerPrefs.SetInt("000000x12", 1);
		Game.Tap("NEXT");
		Game.Tap("MODE1");
		GameObject.Find("GenCarEnemy").SetActive(false);
		GameObject.Find("Police").SetActive(false);
		Game.Wait(4.2f);
		CarControl car = Play.Car;
		Assert.Equal(120f, car.maxSpeed);
		Game.Hold("GAS", true);
		Game.Wait(8f);
		Game.Tap("NITRO");
		Assert.False(car.nitroBtn.isEnabled);
		Assert.True(car.transform.FindChild("NitroFlame").gameObject.activeSelf);
		Game.Wait(2.5f);
		Assert.True(car.speed > 140f);
		Assert.True(car.isUserNitro);
		// Nitro is still on 2.5 s after the tap and off by 3.1 s, when its button returns, and 2 s
		// later the speed is back to the 120 maximum.
		Game.Wait(0.6f);
		Assert.False(car.isUserNitro);
		Assert.True(car.nitroBtn.isEnabled);
		Assert.False(car.transform.FindChild("NitroFlame").gameObject.activeSelf);
		Game.Wait(2f);
		Assert.Equal(120f, car.speed);
		Assert.True(Play.Get<AudioSource>("NitroSound").isPlaying);
	}

	[Fact]
	public void ACarWithoutNitroHasItsButtonOff () {
		Play.Road();
		// Tap reports false here, and nitro stays off.
		Assert.False(Game.Tap("NITRO"));
		Assert.False(Play.Car.isUserNitro);
	}

	[Fact]
	public void ModeThreeStartsFrozenUntilTheMissionStarts () {
		Play.ToRoad("MODE3", false);
		Assert.False(Play.Shown("Loading"));
		Assert.True(Play.Shown("MissionDialog"));
		float time = Time.time;
		Game.Wait(5f);
		// Time.time not moving across a 5 s wait shows time is frozen while in INTRO, with no
		// countdown sprite and the car still at z 0.
		Assert.Equal(time, Time.time);
		Assert.Equal(GameState.INTRO, Play.Manager.gameState);
		Assert.Equal("", Play.Get<UISprite>("CountDown").spriteName);
		Assert.Equal(0f, Play.Car.transform.position.z);
	}
}
