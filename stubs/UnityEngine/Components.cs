// Stand-in for the Unity engine, written for this project: components, behaviours and the camera.
// Nothing is drawn: renderers and texts only hold their state.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public Animation animation {
			get { return GetComponent<Animation>(); }
		}

		public T GetComponent<T>() {
			foreach (Component component in gameObject.components) {
				if (component is T match) {
					return match;
				}
			}
			return default(T);
		}

		internal Component Copy() {
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		// The script's Update, found once when it starts.
		internal Action update;

		public void StartCoroutine(IEnumerator routine) {
			Engine.Run(routine);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Engine.invokes.Add(new Engine.Invoke { owner = this, method = Method(methodName), name = methodName, next = Engine.time + time, rate = repeatRate });
		}

		public void CancelInvoke(string methodName) {
			Engine.invokes.RemoveAll(invoke => invoke.owner == this && invoke.name == methodName);
		}

		// The named method of the script, private ones included; null when it has none.
		internal Action Method(string methodName) {
			return (Action)Delegate.CreateDelegate(typeof(Action), this, methodName, false, false);
		}
	}

	public class Transform : Component {
		internal Vector3 localPosition;
		internal List<Transform> children = new List<Transform>();
		Transform _parent;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// World position: children move with their parent.
		public Vector3 position {
			get { return _parent == null ? localPosition : Offset(_parent.position, localPosition, 1); }
			set { localPosition = _parent == null ? value : Offset(value, _parent.position, -1); }
		}

		// Keeps the world position when the parent changes.
		public Transform parent {
			get { return _parent; }
			set {
				Vector3 world = position;
				SetParent(value);
				position = world;
			}
		}

		internal void SetParent(Transform newParent) {
			if (_parent != null) {
				_parent.children.Remove(this);
			}
			_parent = newParent;
			if (newParent != null) {
				newParent.children.Add(this);
			}
		}

		static Vector3 Offset(Vector3 a, Vector3 b, int sign) {
			return new Vector3(a.x + sign * b.x, a.y + sign * b.y, a.z + sign * b.z);
		}
	}

	public class Camera : Behaviour {
		public float orthographicSize;
		// Screen size in pixels, set by the host.
		public int pixelWidth;
		public int pixelHeight;

		public static Camera main {
			get { return FindObjectOfType(typeof(Camera)) as Camera; }
		}

		public float aspect {
			get { return (float)pixelWidth / pixelHeight; }
		}

		// Maps pixels (0,0)..(width,height) onto the view around the camera's position.
		public Vector3 ScreenToWorldPoint(Vector3 screen) {
			Vector3 centre = transform.position;
			float height = orthographicSize * 2;
			return new Vector3(centre.x + (screen.x / pixelWidth - .5f) * height * aspect,
			                   centre.y + (screen.y / pixelHeight - .5f) * height,
			                   centre.z + screen.z);
		}
	}

	public class SpriteRenderer : Behaviour {
	}

	public class GUIText : Behaviour {
		public string text;
	}

	// Plays one blank placeholder clip of clipLength seconds of engine time.
	public class Animation : Behaviour {
		public float clipLength;
		double end;

		public void Play() {
			end = Engine.time + clipLength;
		}

		public bool isPlaying {
			get { return Engine.time < end; }
		}
	}
}
