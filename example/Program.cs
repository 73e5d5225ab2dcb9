// The start: opens SelectCar and plays the scenes from typed commands, a line at a time.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Game {
	public const float FrameTime = 0.02f;

	public static void Start (int seed = 1) {
		Host.Reset();
		UnityEngine.Random.InitState(seed);
		Scenes.Register();
		Scenes.Persistent();
		Load(Define.SELECT_CAR);
	}

	public static void Wait (float seconds) {
		for (int i = 0; i < Math.Round(seconds / FrameTime); i++) {
			Host.Step(FrameTime);
		}
	}

	static GameObject Target (string name) {
		GameObject go = GameObject.Find(name);
		if (go == null) {
			throw new ArgumentException("no active object named " + name);
		}
		return go;
	}

	// Press, release and click in a frame of their own, as NGUI delivers a touch; false when the
	// button refuses it.
	public static bool Tap (string name) {
		Host.Step(FrameTime);
		bool taken = UICamera.Tap(Target(name));
		Host.Step(FrameTime);
		return taken;
	}

	public static bool Hold (string name, bool pressed) {
		Host.Step(FrameTime);
		bool taken = UICamera.Press(Target(name), pressed);
		Host.Step(FrameTime);
		return taken;
	}

	public static void Tilt (float x) {
		Input.acceleration = new Vector3(x, 0, 0);
	}

	public static void Back () {
		Input.PressKey(KeyCode.Escape);
		Host.Step(FrameTime);
	}

	public static void Load (string scene) {
		Host.LoadScene(scene);
		Host.Step(FrameTime);
	}

	public static string Screen () {
		StringBuilder s = new StringBuilder();
		s.AppendLine("scene " + Application.loadedLevelName + " at " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + " s");
		foreach (GameObject go in Host.Objects.Where(o => o.activeInHierarchy)) {
			UILabel label = go.GetComponent<UILabel>();
			UISprite sprite = go.GetComponent<UISprite>();
			UISlider slider = go.GetComponent<UISlider>();
			UIButton button = go.GetComponent<UIButton>();
			if (label != null && label.text != "") {
				s.AppendLine("  label " + go.name + ": " + label.text);
			}
			if (sprite != null && sprite.spriteName != "") {
				s.AppendLine("  sprite " + go.name + ": " + sprite.spriteName);
			}
			if (slider != null) {
				s.AppendLine("  slider " + go.name + ": " + slider.value.ToString("F2", CultureInfo.InvariantCulture));
			}
			if (button != null) {
				s.AppendLine("  button " + go.name + (button.isEnabled ? "" : " (off)"));
			}
		}
		if (Camera.main != null) {
			Transform cam = Camera.main.transform;
			s.AppendLine("  camera at " + cam.position + " tilt " + cam.rotation.eulerAngles.x.ToString("F0", CultureInfo.InvariantCulture));
		}
		foreach (AudioSource a in Host.Objects.Select(o => o.GetComponent<AudioSource>()).Where(a => a != null)) {
			s.AppendLine("  sound " + a.gameObject.name + (a.isPlaying ? " playing" : "") + (!a.enabled || a.volume == 0 ? " (muted)" : ""));
		}
		foreach (string text in GUI.labels) {
			s.AppendLine("  loading overlay: " + text);
		}
		GameObject player = GameObject.Find("Player");
		if (player != null) {
			CarControl car = player.GetComponent<CarControl>();
			s.AppendLine("  player at " + player.transform.position + " speed " + car.speed.ToString("F1", CultureInfo.InvariantCulture) + " hp " + car.hp + " score " + car.score);
			GameObject police = GameObject.Find("Police");
			int ahead = Host.Objects.Count(o => o.CompareTag("Enemy") && o.activeInHierarchy && !o.GetComponent<CarEnemyControl>().isStop);
			s.AppendLine("  police at " + (police == null ? "-" : police.transform.position.ToString()) + ", traffic on the road " + ahead);
		}
		return s.ToString();
	}

	public static string Prefs () {
		return string.Concat(PlayerPrefs.values.Select(p => "  " + p.Key + " = " + p.Value + "\n"));
	}

	// One command line; returns what it prints.
	public static string Run (string line) {
		string[] w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = w.Length > 1 ? w[1] : "";
		switch (w.Length == 0 ? "" : w[0]) {
		case "":
			return "";
		case "load":
			Load(arg);
			return "";
		case "wait":
			Wait(float.Parse(arg, CultureInfo.InvariantCulture));
			return "";
		case "tap":
			return Tap(arg) ? "" : "refused: " + arg + "\n";
		case "hold":
			return Hold(arg, true) ? "" : "refused: " + arg + "\n";
		case "release":
			Hold(arg, false);
			return "";
		case "tilt":
			Tilt(float.Parse(arg, CultureInfo.InvariantCulture));
			return "";
		case "back":
			Back();
			return "";
		case "screen":
			return Screen();
		case "prefs":
			return Prefs();
		default:
			return "commands: load SCENE, wait SECONDS, tap NAME, hold NAME, release NAME, tilt X, back, screen, prefs\n";
		}
	}

	static void Main () {
		Start();
		string line;
		while ((line = Console.ReadLine()) != null) {
			try {
				Console.Write(Game.Run(line));
			} catch (ArgumentException e) {
				Console.WriteLine(e.Message);
			}
		}
	}
}
