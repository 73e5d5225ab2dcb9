// Stand-in for the NGUI user-interface kit: widgets that hold their values, tweeners that play on
// unscaled time and switch themselves off at their end, and the delivery of a touch (UICamera).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public float alpha = 1f;
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISprite : UIWidget {
	public string spriteName = "";
}

public class UISlider : MonoBehaviour {
	public float value = 1f;
}

public class UIButton : MonoBehaviour {
	bool isOn = true;
	public List<Action> onClick = new List<Action>();

	public bool isEnabled {
		get { return enabled && isOn; }
		set { isOn = value; }
	}
}

public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;
	public float tweenFactor;
	int direction = 1;

	void Update() {
		tweenFactor = Mathf.Clamp01(tweenFactor + direction * (duration > 0 ? Time.unscaledDeltaTime / duration : 1f));
		Sample(tweenFactor);
		if ((direction > 0 && tweenFactor >= 1f) || (direction < 0 && tweenFactor <= 0f)) {
			enabled = false;
		}
	}

	public void Play(bool forward = true) {
		direction = forward ? 1 : -1;
		enabled = true;
	}

	public void PlayReverse() {
		Play(false);
	}

	public void ResetToBeginning() {
		tweenFactor = direction > 0 ? 0f : 1f;
		Sample(tweenFactor);
	}

	protected abstract void Sample(float factor);
}

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;

	protected override void Sample(float factor) {
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) {
			w.alpha = Mathf.Lerp(from, to, factor);
		}
	}
}

public class TweenColor : UITweener {
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Sample(float factor) {
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) {
			w.color = Color.Lerp(from, to, factor);
		}
	}
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float factor) {
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor) {
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}

public class TweenRotation : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor) {
		transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
	}
}

// A touch goes to the touched object: OnPress and OnClick, none to a hidden or disabled button.
public static class UICamera {
	static bool Touchable(GameObject go) {
		UIButton button = go.GetComponent<UIButton>();
		return go.activeInHierarchy && (button == null || button.isEnabled);
	}

	public static bool Press(GameObject go, bool pressed) {
		if (!Touchable(go)) {
			return false;
		}
		go.SendMessage("OnPress", pressed);
		return true;
	}

	public static bool Tap(GameObject go) {
		if (!Press(go, true) || !Press(go, false)) {
			return false;
		}
		go.SendMessage("OnClick");
		UIButton button = go.GetComponent<UIButton>();
		if (button != null) {
			foreach (Action handler in button.onClick) {
				handler();
			}
		}
		return true;
	}
}
