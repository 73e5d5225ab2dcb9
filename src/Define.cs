/*
 * Holds compile-time constants that the rest of the game reads by name. They cover scene names,
 * starting values for settings, money and car unlocks, store product identifiers, store links,
 * leaderboard identifiers, identifier strings for stored values, and a built-in mission table. The
 * class has no state and no methods. Because callers compare against or look up by these exact
 * strings, changing one changes every place that uses it; LoadSceneWithProgress, for example,
 * checks the loaded level against MAINMENU and SELECT_CAR.
 */
using UnityEngine;

public class Define 
{
	/// <summary>
	/// Scene names must match the project's scene names exactly, because LoadSceneWithProgress
	/// compares them with Equals, which is case- and character-exact.
	/// </summary>
	public const string MAINMENU = "MainMenu";
	public const string ROAD = "Road";
	public const string SELECT_CAR = "SelectCar";

	public const int DEBUG = 1;

	/// <summary>
	/// Starting values. Only the first car starts unlocked (1), and cars two to ten start at 0,
	/// which agrees with DEFAULT_CAR_SELECTED being "Car1".
	/// </summary>
	public const int		DEFAULT_MONEY					= 0;
	public const int		DEFAULT_QUALITY					= 2;
	public const int		DEFAULT_SE						= 1;
	public const int		DEFAULT_BGM						= 1;
	public const int		DEFAULT_BUNDLE_VERSION			= 1;
	public const int		DEFAULT_DOWNLOAD_BUNDLE			= 1;
	public const int		DEFAULT_MAP_SELECTED			= 1;
	public const string		DEFAULT_CAR_SELECTED			= "Car1";
	public const int		DEFAULT_CAR1_UNLOCK			=	1;
	public const int		DEFAULT_CAR2_UNLOCK			=	0;
	public const int		DEFAULT_CAR3_UNLOCK			=	0;
	public const int		DEFAULT_CAR4_UNLOCK			=	0;
	public const int		DEFAULT_CAR5_UNLOCK			=	0;
	public const int		DEFAULT_CAR6_UNLOCK			=	0;
	public const int		DEFAULT_CAR7_UNLOCK			=	0;
	public const int		DEFAULT_CAR8_UNLOCK			=	0;
	public const int		DEFAULT_CAR9_UNLOCK			=	0;
	public const int		DEFAULT_CAR10_UNLOCK			=	0;
	public const int		DEFAULT_REMOVE_ADS				=	0;
	public const int		DEFAULT_CAMERA_TYPE				=	2;
	
	public const string		BILLING_REMOVE_ADS 				=	"com.jalriro.trafficracingescape.removeads";
	public const string		BILLING_BUY_50K 				=	"com.jalriro.trafficracingescape.buy50k";
	public const string		BILLING_BUY_500K 				=	"com.jalriro.trafficracingescape.buy500k";
	public const string		BILLING_UNLOCK_ALL_CARS			=	"com.jalriro.trafficracingescape.unlockallcars";
	
	public const string 	MARKET_URL						=	"market://details?id=com.jalriro.trafficracingescape.v1";
	public const string 	MARKET_JALRIRO_URL				=	"https://play.google.com/store/apps/developer?id=Sample+Studio";
	
	public const string		NORMAL_MODE_LEADERBOARD					=	"YOUR_NORMAL_MODE_LEADERBOARD_ID";
	public const string		ONE_HIT_MODE_LEADERBOARD 				=	"YOUR_ONE_HIT_MODE_LEADERBOARD_ID";
	public const string		SPEED_UP_MODE_LEADERBOARD 				=	"YOUR_SPEED_UP_MODE_LEADERBOARD_ID";

	/// <summary>
	/// Opaque identifier strings, one per stored setting or counter. Every string in this group is
	/// distinct, and each must stay distinct, since two names sharing a string would refer to the
	/// same stored entry.
	/// </summary>
	public const string 	BGM 						= 	"000000x10";
	public const string 	SE 							= 	"000000x11";
	public const string 	TUTORIAL 					= 	"000000x12";
	public const string 	MONEY 						= 	"000000x20";
	public const string 	CAR1_UNLOCK 				= 	"000000x21";
	public const string 	CAR2_UNLOCK 				= 	"000000x22";
	public const string 	CAR3_UNLOCK 				= 	"000000x23";
	public const string 	CAR4_UNLOCK 				= 	"000000x24";
	public const string 	CAR5_UNLOCK 				= 	"000000x25";
	public const string 	CAR6_UNLOCK 				= 	"000000x26";
	public const string 	CAR7_UNLOCK 				= 	"000000x27";
	public const string 	CAR8_UNLOCK 				= 	"000000x28";
	public const string 	CAR9_UNLOCK 				= 	"000000x29";
	public const string 	CAR10_UNLOCK 				= 	"000000x210";
	public const string 	MAP_SELECTED 				= 	"000000x30";
	public const string 	CAR_SELECTED 				= 	"000000x40";
	public const string 	MODE_SELECTED 				= 	"000000x50";
	public const string 	BUNDLE_URL					= 	"000000x60";
	public const string 	BUNDLE_VERSION				= 	"000000x61";
	public const string 	DOWNLOAD_BUNDLE				= 	"000000x62";
	public const string 	CHECK_DAY					= 	"000000x70";
	public const string 	TOTAL_CHECK_DAY				= 	"000000x71";
	public const string 	DAILY_BONUS					= 	"000000x72";
	public const string 	MISSION_ID					= 	"000000x80";
	public const string 	MISSION_NUMBER				= 	"000000x81";
	/// <summary>
	/// Mission table as an object literal keyed "1" to "6". Each entry has name, decription_start,
	/// decription_end, value_min, value_max and reward, and readers must use the keys spelled
	/// exactly as written. In every entry value_min is at most value_max, for example 60 and 90 in
	/// entry 1. Entries 1 and 6 share the name "Smooth Speed" but differ in text, range and reward.
	/// </summary>
	public const string		MISSION_DATA					=	
		@"{
		""1"":{
			""name"":""Smooth Speed"",			
			""decription_start"":""Drive in "",
            ""decription_end"":"" seconds"",
			""value_min"":60,
            ""value_max"":90,
			""reward"":800,
		},
        ""2"":{
			""name"":""King of Speed"",			
			""decription_start"":""Drive with the maximum speed in "",
            ""decription_end"":"" seconds"",
			""value_min"":30,
            ""value_max"":45,
			""reward"":1000,
		},
		""3"":{
			""name"":""I'm The Fastest"",			
			""decription_start"":""Cross "",
            ""decription_end"":"" cars running on the road"",
			""value_min"":20,
            ""value_max"":40,
			""reward"":1200,
		},
        ""4"":{
			""name"":""The escape"",			
			""decription_start"":""Escape successfully from the police "",
            ""decription_end"":"" times"",
			""value_min"":2,
            ""value_max"":4,
			""reward"":2000,
		},
        ""5"":{
			""name"":""Long Journey"",
			""decription_start"":""Complete "",
            ""decription_end"":"" km"",
            ""value_min"":4,
			""value_max"":10,
			""reward"":1000,
		},
        ""6"":{
			""name"":""Smooth Speed"",			
			""decription_start"":""Drive without collision in "",
            ""decription_end"":"" seconds"",
			""value_min"":30,
            ""value_max"":40,
			""reward"":1500,
		},
	}";
	/// <summary>
	/// An all-time and a today high score for each of the three modes, matching the three
	/// leaderboard constants above.
	/// </summary>
	public const string 	SPEED_UP_MODE_HIGHSCORE 				= 	"000000x90";
	public const string 	ONE_HIT_MODE_HIGHSCORE 					= 	"000000x91";
	public const string 	NORMAL_MODE_HIGHSCORE 					= 	"000000x92";
	public const string 	SPEED_UP_MODE_TODAY_HIGHSCORE 			= 	"000000x93";
	public const string 	ONE_HIT_MODE_TODAY_HIGHSCORE 			= 	"000000x94";
	public const string 	NORMAL_MODE_TODAY_HIGHSCORE 			= 	"000000x95";
	public const string 	REMOVE_ADS 								= 	"000000x100";
	public const string 	CAMERA_TYPE 								= 	"000000x110";
	public const string 	HELPME 								= 	"000000x111";
	
}
