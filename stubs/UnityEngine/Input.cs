// Stand-in for the Unity engine, written for this project: input that the host sets before each frame.
// Keys down and the mouse button are cleared at the end of every frame.
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode { LeftArrow, RightArrow, DownArrow, A, D, S, Space }

	public static class Input {
		public static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static bool mouseButtonDown;
		public static Vector3 mousePosition;

		public static bool GetKeyDown(KeyCode key) {
			return keysDown.Contains(key);
		}

		// A key is held in the frame it goes down too.
		public static bool GetKey(KeyCode key) {
			return keysHeld.Contains(key) || keysDown.Contains(key);
		}

		// Only the left button (0) is known.
		public static bool GetMouseButtonDown(int button) {
			return button == 0 && mouseButtonDown;
		}
	}
}
