// Stand-in for the Unity engine, written for this project: the engine's clock, scene and frame loop,
// which the host drives one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Engine {
		internal class Routine {
			public IEnumerator steps;
			public int frame;
			public double until;
		}

		internal class Invoke {
			public MonoBehaviour owner;
			public Action method;
			public string name;
			public double next;
			public float rate;
		}

		internal static int scene;
		internal static int frame;
		// Engine time in seconds since the program started.
		internal static double time;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<Invoke> invokes = new List<Invoke>();

		// Starts a fresh, empty scene: the old scene's objects count as destroyed.
		public static void LoadScene() {
			scene++;
			objects.Clear();
			routines.Clear();
			invokes.Clear();
		}

		// Turns an object built in the scene into a prefab asset, which only Instantiate uses.
		public static GameObject Prefab(GameObject template) {
			template.MakeAsset();
			return template;
		}

		// Runs one frame of dt seconds: Start, Update, coroutines, then invokes that are due.
		public static void Frame(float dt) {
			time += dt;
			frame++;
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray()) {
				foreach (Component component in go.components) {
					if (component is MonoBehaviour behaviour) {
						behaviours.Add(behaviour);
					}
				}
			}
			foreach (MonoBehaviour behaviour in behaviours) {
				if (!behaviour.started) {
					behaviour.started = true;
					behaviour.update = behaviour.Method("Update");
					behaviour.Method("Start")?.Invoke();
				}
			}
			foreach (MonoBehaviour behaviour in behaviours) {
				behaviour.update?.Invoke();
			}
			foreach (Routine routine in routines.ToArray()) {
				if (frame >= routine.frame && time >= routine.until) {
					routines.Remove(routine);
					Step(routine);
				}
			}
			foreach (Invoke invoke in invokes.ToArray()) {
				while (invokes.Contains(invoke) && invoke.next <= time) {
					invoke.next += invoke.rate;
					invoke.method();
				}
			}
			Input.keysDown.Clear();
			Input.mouseButtonDown = false;
		}

		internal static void Run(IEnumerator steps) {
			Step(new Routine { steps = steps });
		}

		// Runs a coroutine up to its next yield: WaitForSeconds waits engine time, anything else a frame.
		static void Step(Routine routine) {
			if (!routine.steps.MoveNext()) {
				return;
			}
			WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
			routine.frame = frame + 1;
			routine.until = wait == null ? 0 : time + wait.seconds;
			routines.Add(routine);
		}
	}
}
