// Stand-in for the Unity engine's object model (Object, GameObject, Component, MonoBehaviour,
// Transform), written from the game's calls. Unity is not on these machines; Engine runs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool _Destroyed;
		private string _Name;

		public virtual string name { get { return _Name; } set { _Name = value; } }

		/// <summary>A destroyed object compares equal to null and is false as a bool.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a._Destroyed, bNull = b is null || b._Destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && this == null; }

		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Only a GameObject is destroyed here, with its children and at once. A component passed
		/// in is left in place, while Unity removes it. Unity also delays every destruction until
		/// after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			(obj as GameObject)?.DestroyTree();
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			go.transform.root.gameObject._Kept = true;
		}

		/// <summary>Only prefabs from Resources.Load are instantiated here: a fresh copy is built.</summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject prefab = original as GameObject;
			if (prefab?._Builder == null) { throw new NotSupportedException("Instantiate of a non-prefab"); }
			return Engine.Build(prefab._Builder) as T;
		}

		public static Object FindObjectOfType(Type type)
		{
			return Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o._Components).FirstOrDefault(type.IsInstanceOfType);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal readonly List<Component> _Components = new List<Component>();
		internal bool _Active = true, _Kept;
		internal Func<GameObject> _Builder;

		public GameObject(string name)
		{
			this.name = name;
			// Every object created this way gets a RectTransform here, where Unity gives a plain
			// Transform.
			AddComponent<RectTransform>();
			Engine.Objects.Add(this);
		}

		internal GameObject(string name, Func<GameObject> builder) { this.name = name; _Builder = builder; }

		public Transform transform { get { return (Transform)_Components[0]; } }
		public bool activeSelf { get { return _Active; } }
		public bool activeInHierarchy { get { return _Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			_Active = value;
			if (value && activeInHierarchy) { Engine.AwakeTree(this); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c._GameObject = this;
			// As Unity's serializer does, public fields of [Serializable] classes are never null.
			foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.GetValue(c) == null && f.FieldType.IsDefined(typeof(SerializableAttribute), false) && f.FieldType.IsClass && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
				{
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
				}
			}
			_Components.Add(c);
			if (c is MonoBehaviour b) { Engine.Added(b); }
			return c;
		}

		public T GetComponent<T>() { return _Components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return _Components.OfType<T>().ToArray(); }

		/// <summary>Calls the method of that name, taking the value if one is given, on every behaviour of the object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
			{
				MethodInfo m = Engine.FindMethod(b.GetType(), methodName);
				ParameterInfo[] p = m?.GetParameters();
				if (m == null || p.Length != (value == null ? 0 : 1)) { continue; }
				m.Invoke(b, value == null ? null : new[] { Convert.ChangeType(value, p[0].ParameterType) });
				received = true;
			}
			if (!received) { Debug.Log(string.Format("SendMessage {0} has no receiver!", methodName)); }
		}

		public static GameObject Find(string name)
		{
			// Matches the exact name only. Unity's Find also treats a name containing '/' as a
			// path through the hierarchy.
			return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// An undefined tag gives an empty array in this stub, unlike Unity, which throws.
			return Engine.Objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}

		internal void DestroyTree()
		{
			if (_Destroyed) { return; }
			foreach (Transform child in transform._Children.ToArray()) { child.gameObject.DestroyTree(); }
			transform.SetParent(null);
			_Destroyed = true;
			Engine.Objects.Remove(this);
			foreach (Component c in _Components) { c.Kill(); }
		}
	}

	public class Component : Object
	{
		internal GameObject _GameObject;

		public GameObject gameObject { get { return _GameObject; } }
		public Transform transform { get { return _GameObject.transform; } }
		public override string name { get { return _GameObject.name; } set { _GameObject.name = value; } }

		public T GetComponent<T>() { return _GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return _GameObject.GetComponents<T>(); }

		internal virtual void Kill() { _Destroyed = true; }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _Awoken, _Started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public void StopAllCoroutines() { Engine.Coroutines.RemoveAll(c => c.Owner == this); }

		internal override void Kill()
		{
			base.Kill();
			StopAllCoroutines();
			if (_Awoken) { Engine.Call(this, "OnDestroy"); }
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> _Children = new List<Transform>();
		private Transform _Parent;

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent { get { return _Parent; } }
		public Transform root { get { return _Parent == null ? this : _Parent.root; } }
		public int childCount { get { return _Children.Count; } }

		/// <summary>
		/// worldPositionStays is ignored, so local position and scale stay as they were. When it is
		/// true, Unity adjusts them to keep the world position.
		/// </summary>
		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			_Parent?._Children.Remove(this);
			_Parent = parent;
			parent?._Children.Add(this);
			if (gameObject.activeInHierarchy) { Engine.AwakeTree(gameObject); }
		}

		public Transform GetChild(int index) { return _Children[index]; }

		public Transform FindChild(string name) { return _Children.FirstOrDefault(c => c.name == name); }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;

		public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
	}
}
