// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour and
// ScriptableObject: objects that compare equal to null once destroyed, components that get Unity's
// messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) from the Host, and
// Instantiate that copies what Unity would serialize.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int sNextInstanceId;

        [NonSerialized] private readonly int mInstanceId = --sNextInstanceId;
        [NonSerialized] internal bool mDestroyed;
        private string mName = string.Empty;

        public virtual string name { get { return mName; } set { mName = value; } }

        public int GetInstanceID() { return mInstanceId; }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.mDestroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other == null ? IsNull(this) : this == other as Object; }
        public override int GetHashCode() { return mInstanceId; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>Destroys at once; Unity waits for the end of the frame, which no script here depends on.</summary>
        public static void Destroy(Object obj) { DestroyImmediate(obj); }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                obj.OnDestroyObject();
            }
        }

        internal virtual void OnDestroyObject() { mDestroyed = true; }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var material = original as Material;
            if (material != null)
            {
                return (T)(Object)new Material(material) { name = material.name + "(Clone)" };
            }
            // Any other original, such as a ScriptableObject or an AnimationClip, fails this cast
            // with an InvalidCastException. Unity's Instantiate copies any Object.
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>();
            var clone = GameObject.Clone(source, map);
            clone.name = source.name + "(Clone)";
            clone.transform.SetParentRaw(parent);
            if (clone.activeInHierarchy)
            {
                clone.ActivateTree(true);
            }
            return (T)map[original];
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> mComponents = new List<Component>();
        private bool mActiveSelf = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            AddComponent(typeof(Transform));
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        private GameObject(string name, bool bare)
        {
            this.name = name;
            Host.sGameObjects.Add(this);
        }

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get { return (Transform)mComponents[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return mActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                var parent = mComponents.Count > 0 ? transform.parent : null;
                return mActiveSelf && !mDestroyed && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (value == mActiveSelf)
            {
                return;
            }
            bool before = activeInHierarchy;
            mActiveSelf = value;
            if (before != activeInHierarchy)
            {
                ActivateTree(value);
            }
        }

        /// <summary>Sends OnEnable (after a first Awake) or OnDisable down a subtree whose activity changed.</summary>
        internal void ActivateTree(bool active)
        {
            foreach (var component in mComponents.ToArray())
            {
                component.ActiveChanged(active);
            }
            foreach (var child in transform.Children.ToArray())
            {
                if (child.gameObject.mActiveSelf)
                {
                    child.gameObject.ActivateTree(active);
                }
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type) == null)
                {
                    AddComponent(require.m_Type);
                }
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.mGameObject = this;
            if (component is Transform)
            {
                if (mComponents.Count > 0)
                {
                    // A RectTransform takes the place of the plain Transform, keeping its family.
                    ((Transform)component).TakeOver(transform);
                    mComponents[0] = component;
                    return component;
                }
                mComponents.Insert(0, component);
                return component;
            }
            mComponents.Add(component);
            if (activeInHierarchy)
            {
                component.ActiveChanged(true);
            }
            return component;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            return mComponents.FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        public T[] GetComponents<T>() { return mComponents.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            found.AddRange(mComponents.OfType<T>());
            foreach (var child in transform.Children)
            {
                child.gameObject.Collect(found, includeInactive);
            }
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            // Every MonoBehaviour on the object gets the message, even when the object is
            // inactive. Unity does not send messages to inactive objects.
            foreach (var behaviour in mComponents.OfType<MonoBehaviour>().ToArray())
            {
                received |= behaviour.Invoke(methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal override void OnDestroyObject()
        {
            foreach (var child in transform.Children.ToArray())
            {
                child.gameObject.OnDestroyObject();
            }
            for (int i = mComponents.Count - 1; i > 0; --i)
            {
                mComponents[i].OnDestroyObject();
            }
            transform.SetParentRaw(null);
            transform.mDestroyed = true;
            base.OnDestroyObject();
            Host.sGameObjects.Remove(this);
        }

        /// <summary>
        /// Copies a tree without messages: every component is made anew and gets the fields Unity
        /// would serialize, with references into the tree pointed at the copies.
        /// </summary>
        internal static GameObject Clone(GameObject source, Dictionary<object, object> map)
        {
            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = CloneBare(source, map, pairs);
            foreach (var pair in pairs)
            {
                Serialization.CopyFields(pair.Key, pair.Value, map);
            }
            return root;
        }

        private static GameObject CloneBare(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var clone = new GameObject(source.name, true) { tag = source.tag, layer = source.layer, mActiveSelf = source.mActiveSelf };
            map[source] = clone;
            foreach (var component in source.mComponents)
            {
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.mGameObject = clone;
                clone.mComponents.Add(copy);
                map[component] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(component, copy));
            }
            foreach (var child in source.transform.Children)
            {
                CloneBare(child.gameObject, map, pairs).transform.SetParentRaw(clone.transform);
            }
            return clone;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject mGameObject;
        [NonSerialized] internal bool mAwoken;
        [NonSerialized] internal bool mEnabledCalled;

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }
        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
        public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }

        public bool CompareTag(string tag) { return mGameObject.CompareTag(tag); }
        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            mGameObject.SendMessage(methodName, value, options);
        }

        internal virtual bool IsEnabled { get { return true; } }

        /// <summary>Awake once when first active, then OnEnable or OnDisable as activity changes.</summary>
        internal void ActiveChanged(bool active)
        {
            if (active && !mAwoken)
            {
                mAwoken = true;
                Awoken();
            }
            if (active && IsEnabled && !mEnabledCalled && !mDestroyed)
            {
                mEnabledCalled = true;
                Message("OnEnable");
            }
            else if (!active && mEnabledCalled)
            {
                mEnabledCalled = false;
                Message("OnDisable");
            }
        }

        internal virtual void Awoken() { }
        internal virtual void Message(string name) { }

        internal override void OnDestroyObject()
        {
            if (this is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + name + "'.");
                return;
            }
            ActiveChanged(false);
            if (mAwoken)
            {
                Message("OnDestroy");
            }
            base.OnDestroyObject();
            mGameObject.mComponents.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        private bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value)
                {
                    return;
                }
                mEnabled = value;
                if (gameObject.activeInHierarchy)
                {
                    ActiveChanged(value);
                }
            }
        }

        internal override bool IsEnabled { get { return mEnabled; } }

        public bool isActiveAndEnabled { get { return mEnabled && !mDestroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();

        [NonSerialized] internal bool mStarted;

        internal override void Awoken()
        {
            Host.sBehaviours.Add(this);
            Message("Awake");
        }

        internal override void Message(string name) { Invoke(name, null); }

        /// <summary>Calls a message method of any visibility, found on this type or a base type.</summary>
        internal bool Invoke(string name, object value)
        {
            var type = GetType();
            MethodInfo method;
            string key = type.FullName + "." + name;
            if (!sMethods.TryGetValue(key, out method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                sMethods[key] = method;
            }
            if (method == null)
            {
                return false;
            }
            try
            {
                // The return value is dropped here. A Start written as an IEnumerator therefore
                // runs none of its body, because calling an iterator method only builds the
                // enumerator. Unity runs such a Start as a coroutine.
                method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                // The inner exception is rethrown with its original stack, so it escapes
                // Host.Frame and the rest of that frame's messages are not sent. Unity logs an
                // exception thrown inside a message and goes on calling the other scripts.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // Only the constructor runs here, whereas Unity also sends Awake and OnEnable to a new
            // ScriptableObject.
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    /// <summary>
    /// What Unity serializes, and so what Instantiate copies: public and [SerializeField] fields of
    /// scripts (all state of the engine's own components), not [NonSerialized] ones, and of those
    /// only values, engine objects, [Serializable] classes and arrays or lists of them.
    /// </summary>
    internal static class Serialization
    {
        /// <summary>The fields Unity serializes, of the type and its bases below Component.</summary>
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (; type != typeof(Component) && type != typeof(Object) && type != typeof(object); type = type.BaseType)
            {
                bool engine = type.Assembly == typeof(Object).Assembly;
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsDefined(typeof(NonSerializedAttribute), false) && (engine || field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                    {
                        yield return field;
                    }
                }
            }
        }

        internal static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (var field in Fields(source.GetType()))
            {
                object value;
                if (!field.IsInitOnly && TryCopy(field.GetValue(source), field.FieldType, map, out value))
                {
                    field.SetValue(target, value);
                }
            }
        }

        private static bool TryCopy(object value, Type type, Dictionary<object, object> map, out object copy)
        {
            copy = value;
            // A null field of a [Serializable] class stays null in the copy, whereas Unity's copy
            // gets a new empty instance there. Any struct field is also copied here, including a
            // project struct without [Serializable], which Unity leaves out.
            if (value == null || type.IsValueType || type == typeof(string))
            {
                return true;
            }
            if (value is Object)
            {
                object mapped;
                copy = map.TryGetValue(value, out mapped) ? mapped : value;
                return true;
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = new ArrayList();
                foreach (var item in (IEnumerable)value)
                {
                    object itemCopy;
                    if (!TryCopy(item, elementType, map, out itemCopy))
                    {
                        return false;
                    }
                    items.Add(itemCopy);
                }
                if (type.IsArray)
                {
                    copy = items.ToArray(elementType);
                    return true;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in items)
                {
                    list.Add(item);
                }
                copy = list;
                return true;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false))
            {
                copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return true;
            }
            return false;
        }
    }
}
