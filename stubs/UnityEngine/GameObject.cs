// Stand-in for the Unity engine: GameObject with components, activation, tags, Find and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool keptOnLoad;
        internal bool isAsset;
        internal int sceneHandle;

        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here, unlike Unity, which accepts only layers 0 to 31 and reports an
        /// error for others.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            bool rect = types.Any(t => typeof(RectTransform).IsAssignableFrom(t));
            Transform tr = rect ? new RectTransform() : new Transform();
            tr.gameObject = this;
            components.Add(tr);
            StandInEngine.Register(this);
            foreach (var t in types)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset) return false;
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t.gameObject.activeSelfFlag) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            var before = transform.SelfAndDescendants().Where(t => t.gameObject.activeInHierarchy).ToList();
            activeSelfFlag = value;
            if (value) StandInEngine.Activate(this);
            else
                foreach (var t in before)
                    if (!t.gameObject.activeInHierarchy) StandInEngine.Deactivate(t.gameObject);
        }

        /// <summary>
        /// An undefined tag just gives false here, whereas Unity reports an error for a tag missing
        /// from its tag list.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return ToRect();
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (r != null && GetComponent(r) == null) AddComponent(r);
                    else if (r == typeof(RectTransform)) ToRect();
            StandInEngine.Added(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return transform.SelfAndDescendants()
                .Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
        }
        public T GetComponentInParent<T>() { return GetComponentsInParent<T>(false).FirstOrDefault(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) received |= StandInEngine.CallMessage(mb, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var root in StandInEngine.LiveObjects().Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy))
                {
                    Transform found = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
                    if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                }
                return null;
            }
            return StandInEngine.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that no object carries, defined or not, gives an empty array here, unlike
            // Unity, which throws for a tag that is not defined.
            return StandInEngine.LiveObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        /// <summary>Turns the Transform into a RectTransform, as adding a UI component does.</summary>
        RectTransform ToRect()
        {
            if (transform is RectTransform rect) return rect;
            Transform old = transform;
            rect = new RectTransform { gameObject = this };
            rect.CopyFrom(old);
            components[0] = rect;
            Transform parent = old.parent;
            old.SetParentRaw(null);
            rect.SetParentRaw(parent);
            foreach (Transform child in old) child.SetParentRaw(rect);
            old.destroyed = true;
            return rect;
        }

        internal GameObject CloneHierarchy(Dictionary<object, object> map)
        {
            var go = new GameObject(name) { tag = tag, layer = layer, activeSelfFlag = activeSelfFlag };
            map[this] = go;
            map[transform] = go.transform;
            if (transform is RectTransform && !(go.transform is RectTransform))
            {
                var rt = new RectTransform { gameObject = go };
                go.components[0] = rt;
                map[transform] = rt;
            }
            foreach (var c in components.Skip(1))
            {
                if (c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                copy.name = go.name;
                go.components.Add(copy);
                map[c] = copy;
            }
            // A clone's parent wakes before its children, as a prefab instance's root does.
            foreach (var c in go.components.Skip(1)) StandInEngine.Added(c);
            foreach (Transform child in transform)
            {
                var childGo = child.gameObject.CloneHierarchy(map);
                childGo.transform.SetParentRaw(go.transform);
            }
            return go;
        }
    }
}
