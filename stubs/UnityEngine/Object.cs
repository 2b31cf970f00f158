// Stand-in for the Unity engine, written for this project: scene objects and their hierarchy.
// It draws nothing; objects live in the scene that Engine loaded last.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		public string name;
		// The scene the object belongs to; -1 for a prefab asset.
		internal int scene = Engine.scene;

		// False for null and for objects of a scene that is no longer loaded.
		public static implicit operator bool(Object obj) {
			return obj != null && (obj.scene == Engine.scene || obj.scene < 0);
		}

		// Clones a prefab or scene object with its children and components into the scene.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = ((GameObject)original).Clone(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static Object FindObjectOfType(Type type) {
			foreach (GameObject go in Engine.objects) {
				foreach (Component component in go.components) {
					if (type.IsInstanceOfType(component)) {
						return component;
					}
				}
			}
			return null;
		}
	}

	public class GameObject : Object {
		public int layer;
		internal List<Component> components = new List<Component>();

		public GameObject() : this("GameObject") {
		}

		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
			Attach(new Transform());
		}

		public Transform transform {
			get { return (Transform)components[0]; }
		}

		public Component AddComponent(Type componentType) {
			return Attach((Component)Activator.CreateInstance(componentType));
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found) {
			foreach (Component component in components) {
				if (component is T match) {
					found.Add(match);
				}
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Collect(found);
			}
		}

		internal Component Attach(Component component) {
			component.gameObject = this;
			component.scene = scene;
			components.Add(component);
			return component;
		}

		internal GameObject Clone(Transform parent) {
			GameObject copy = new GameObject(name);
			copy.layer = layer;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.rotation = transform.rotation;
			copy.transform.localScale = transform.localScale;
			copy.transform.SetParent(parent);
			for (int i = 1; i < components.Count; i++) {
				copy.Attach(components[i].Copy());
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Clone(copy.transform);
			}
			return copy;
		}

		// Takes the object and its children out of the scene as a prefab asset.
		internal void MakeAsset() {
			Engine.objects.Remove(this);
			scene = -1;
			foreach (Component component in components) {
				component.scene = -1;
			}
			foreach (Transform child in transform.children) {
				child.gameObject.MakeAsset();
			}
		}
	}
}
