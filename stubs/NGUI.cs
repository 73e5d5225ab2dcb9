// Stand-in for the NGUI user-interface kit: widgets that hold their values, tweeners that play on
// unscaled time and switch themselves off at their end, and the delivery of a touch (UICamera).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color;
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
	float tweenFactor;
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

	protected virtual void Sample(float factor) {
	}
}

public class TweenAlpha : UITweener {
}

public class TweenColor : UITweener {
}

public class TweenScale : UITweener {
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor) {
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}

public class TweenRotation : UITweener {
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
