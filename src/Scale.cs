using UnityEngine;

/// <summary>
/// Factor from the 480x320 layout to the screen: by width on screens taller than 2:3, by height
/// otherwise.
/// </summary>
public class Scale {

	public static float GetScaleA () {
		if ((float)Screen.height / Screen.width > 0.666666678f) {
			return Screen.width / 480f;
		}
		return Screen.height / 320f;
	}
}
