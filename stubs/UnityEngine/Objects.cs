// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform, MonoBehaviour.
// Live objects sit in Engine's registry; a transform hierarchy gives world values through the parents.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal Object copy() { return (Object)MemberwiseClone(); }

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) { Engine.destroy(obj); }

		// Clones a GameObject with its components' fields and its children, named NAME(Clone).
		public static Object Instantiate(Object original) { return Engine.clone((GameObject)original); }
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";

		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; private set; }

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		// Given RectTransform among its types, that takes the place of its Transform.
		public GameObject(string name, params Type[] types) {
			this.name = name;
			// Only RectTransform is looked for in types and every other type given is ignored,
			// where Unity's constructor adds a component of each type listed.
			transform = (Transform)AddComponent(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			Engine.objects.Add(this);
		}

		/// <summary>
		/// Only the flag changes, with no OnEnable or OnDisable sent to the components as Unity
		/// sends them.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public Component AddComponent(Type type) {
			// No Awake or OnEnable is called on the new component here, unlike Unity's
			// AddComponent on an active object.
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public static GameObject Find(string name) { return Engine.active().FirstOrDefault(g => g.name == name); }

		/// <summary>
		/// A tag that was never defined gives an empty array here and null from
		/// FindGameObjectWithTag, where Unity throws for both.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.active().Where(g => g.tag == tag).ToArray(); }

		public static GameObject FindGameObjectWithTag(string tag) { return Engine.active().FirstOrDefault(g => g.tag == tag); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public bool CompareTag(string tag) { return gameObject.tag == tag; }
	}

	public class Transform : Component {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform parent { get { return parentTransform; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 position {
			get { return parent == null ? localPosition : parent.toWorld(localPosition); }
			set { localPosition = parent == null ? value : parent.toLocal(value); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		internal Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

		public Vector3 right { get { return rotation * Vector3.right; } }

		Vector3 toWorld(Vector3 point) {
			Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parent == null ? p : parent.toWorld(p);
		}

		Vector3 toLocal(Vector3 world) {
			Vector3 p = Quaternion.Inverse(localRotation) * ((parent == null ? world : parent.toLocal(world)) - localPosition);
			return Vector3.Scale(p, inverse(localScale));
		}

		static Vector3 inverse(Vector3 s) {
			return new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);
		}

		// Keeps the world position, rotation and scale.
		public void SetParent(Transform newParent) {
			Vector3 p = position, s = lossyScale;
			Quaternion r = rotation;
			parent?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			position = p;
			rotation = r;
			localScale = newParent == null ? s : Vector3.Scale(s, inverse(newParent.lossyScale));
		}

		// About the local axes.
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
			if (worldPosition != position) {
				rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
			}
		}
	}

	public class RectTransform : Transform {
		public Rect rect;
	}

	public class MonoBehaviour : Component {
		// Runs the routine at once up to its first yield; the frame loop goes on with it.
		public void StartCoroutine(IEnumerator routine) { Engine.startCoroutine(this, routine); }
	}
}
