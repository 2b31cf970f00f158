// The start: loads the scene and runs it in real time, about 60 frames a second, with keys from the
// terminal. The stand-in draws nothing, so the screen is the GUI texts and the hearts, printed as
// they change.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program {
	static readonly Dictionary<ConsoleKey, KeyCode> Keys = new Dictionary<ConsoleKey, KeyCode> {
		{ ConsoleKey.LeftArrow, KeyCode.LeftArrow }, { ConsoleKey.RightArrow, KeyCode.RightArrow },
		{ ConsoleKey.DownArrow, KeyCode.DownArrow }, { ConsoleKey.A, KeyCode.A }, { ConsoleKey.D, KeyCode.D },
		{ ConsoleKey.S, KeyCode.S }, { ConsoleKey.Spacebar, KeyCode.Space },
	};

	public static void Main() {
		Scene.Load();
		UIManager ui = (UIManager)UnityEngine.Object.FindObjectOfType(typeof(UIManager));
		// A terminal sends no key release: a key is held while its repeats keep coming.
		Dictionary<KeyCode, double> lastPress = new Dictionary<KeyCode, double>();
		string depth = ui.depthLabel.text;
		int hearts = -1;
		Stopwatch clock = Stopwatch.StartNew();
		double last = 0;
		while (!ui.gameOverLabel.enabled) {
			Thread.Sleep(16);
			double now = clock.Elapsed.TotalSeconds;
			while (!Console.IsInputRedirected && Console.KeyAvailable) {
				if (Keys.TryGetValue(Console.ReadKey(true).Key, out KeyCode key)) {
					if (!lastPress.ContainsKey(key)) {
						Input.keysDown.Add(key);
					}
					lastPress[key] = now;
				}
			}
			foreach (KeyValuePair<KeyCode, double> press in new List<KeyValuePair<KeyCode, double>>(lastPress)) {
				if (now - press.Value > .5) {
					lastPress.Remove(press.Key);
				}
			}
			Input.keysHeld = new HashSet<KeyCode>(lastPress.Keys);
			Engine.Frame((float)(now - last));
			last = now;

			if (ui.depthLabel.text != depth) {
				depth = ui.depthLabel.text;
				Console.WriteLine(depth);
			}
			int shown = Array.FindAll(ui.heartIcons, heart => heart.enabled).Length;
			if (shown != hearts) {
				hearts = shown;
				Console.WriteLine("HEARTS: " + hearts);
			}
		}
		Console.WriteLine(ui.gameOverLabel.text);
		Console.WriteLine(ui.finalScoreLabel.text);
	}
}
