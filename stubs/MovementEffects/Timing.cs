// Stand-in for More Effective Coroutines: coroutines that run on scaled time apart from any object,
// resumed once the time they yield has come, and ended with the scene.
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects {
	public static class Timing {
		static readonly List<IEnumerator<float>> running = new List<IEnumerator<float>>();

		// The first part runs at once, up to its first wait.
		public static IEnumerator<float> RunCoroutine(IEnumerator<float> coroutine) {
			if (coroutine.MoveNext()) {
				running.Add(coroutine);
			}
			return coroutine;
		}

		public static float WaitForSeconds(float waitTime) {
			return Time.time + waitTime;
		}

		internal static void Update() {
			foreach (IEnumerator<float> c in running.ToArray()) {
				if (running.Contains(c) && Time.time >= c.Current && !c.MoveNext()) {
					running.Remove(c);
				}
			}
		}

		internal static void KillAll() {
			running.Clear();
		}
	}
}
