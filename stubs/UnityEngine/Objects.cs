// Stand-in for the Unity engine (not the engine): objects, components, transforms, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o is null && destroyed); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }
        static bool IsNull(Object o) { return o is null || o.destroyed; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, false, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, false, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, null, true, t => { t.position = position; t.rotation = rotation; });
        }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineHost.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineHost.DestroyNow(obj); }

        /// <summary>
        /// Only components are searched, so a GameObject type finds nothing here; Unity's
        /// FindObjectOfType can return GameObjects.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in EngineHost.Objects())
                if (go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is T t && !c.destroyed) return t;
            return null;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            return EngineHost.Objects().Where(go => includeInactive || go.activeInHierarchy)
                .SelectMany(go => go.components).Where(c => !c.destroyed).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfFlag = true;
        public string tag = "Untagged";
        public int layer;
        public bool isStatic;

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            AddInternal(typeof(Transform));
            EngineHost.Register(this);
            foreach (var t in types) AddComponent(t);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelfFlag && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool was = activeInHierarchy;
            if (was) EngineHost.Deactivate(this, true);
            activeSelfFlag = value;
            if (!was && activeInHierarchy) EngineHost.Activate(this);
        }

        /// <summary>
        /// An undefined tag here only compares unequal; Unity reports an error when the tag is not
        /// defined in the project.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        internal Component AddInternal(Type type)
        {
            // A behaviour with no parameterless constructor is made as the engine makes it: only
            // the nearest base that has one runs.
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var ctorType = type;
            while (ctorType.GetConstructor(flags, null, Type.EmptyTypes, null) == null) ctorType = ctorType.BaseType;
            var c = ctorType == type ? (Component)Activator.CreateInstance(type, true) : (Component)RuntimeHelpers.GetUninitializedObject(type);
            if (ctorType != type) ctorType.GetConstructor(flags, null, Type.EmptyTypes, null).Invoke(c, null);
            c.owner = this;
            components.Add(c);
            return c;
        }

        public Component AddComponent(Type type)
        {
            var c = AddInternal(type);
            if (activeInHierarchy) EngineHost.Wake(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            // The object's own components are taken even when it is inactive; with includeInactive
            // false, Unity skips an inactive object itself as well as inactive children.
            var list = new List<T>(GetComponents<T>());
            foreach (var child in transform.children)
                if (includeInactive || child.gameObject.activeInHierarchy)
                    list.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return list.ToArray();
        }
        /// <summary>
        /// Inactive objects are searched here too; Unity's GetComponentInParent without
        /// includeInactive only returns components on active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; !(t is null); t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>Finds an active object by name, or by a path of names split by '/'.</summary>
        public static GameObject Find(string name)
        {
            foreach (var go in EngineHost.Objects())
                if (go.activeInHierarchy && (go.name == name || Path(go).EndsWith("/" + name))) return go;
            return null;
        }
        static string Path(GameObject go) { return (go.transform.parent is null ? "" : Path(go.transform.parent.gameObject)) + "/" + go.name; }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public bool CompareTag(string t) { return owner.tag == t; }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && !(owner is null) && owner.activeInHierarchy && mb.awoken)
                    EngineHost.Message(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] internal readonly List<Coroutine> routines = new List<Coroutine>();

        /// <summary>
        /// The routine starts even when the object is inactive; Unity refuses to start a coroutine
        /// on an inactive object and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            routines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.stopped = true; }
        public void StopAllCoroutines() { foreach (var c in routines) c.stopped = true; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool stopped;
        internal float waitScaled, waitReal;
        internal int frame;

        /// <summary>Runs the routine up to its next yield; WaitForSeconds waits on scaled time, and a routine resumes at the earliest in the next frame.</summary>
        internal void Step()
        {
            if (stopped) return;
            frame = EngineHost.frameCount;
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || stopped) { stopped = true; return; }
            var y = routine.Current;
            // Any other yielded value, such as a nested IEnumerator or Coroutine that Unity would
            // wait on until it ends, only delays the routine to a later frame here.
            if (y is WaitForSeconds w) waitScaled = Time.time + w.seconds;
            else if (y is WaitForSecondsRealtime r) waitReal = Time.unscaledTime + r.seconds;
        }

        internal bool Ready { get { return EngineHost.frameCount > frame && Time.time >= waitScaled && Time.unscaledTime >= waitReal; } }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
        /// <summary>
        /// Only a direct child's exact name matches here; Unity's Transform.Find also takes a path
        /// of names split by '/'.
        /// </summary>
        public Transform Find(string n) { return children.FirstOrDefault(c => c.name == n); }

        /// <summary>
        /// Only world position and rotation are restored when worldPositionStays is true; Unity
        /// also adjusts localScale to keep the world scale.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            if (!(parentT is null)) parentT.children.Remove(this);
            parentT = p is null ? null : p;
            if (!(parentT is null)) parentT.children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
            bool now = gameObject.activeInHierarchy;
            if (wasActive && !now) EngineHost.Deactivate(gameObject, true);
            if (!wasActive && now) EngineHost.Activate(gameObject);
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentT is null ? local : parentT.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 w)
        {
            var p = parentT is null ? w : parentT.InverseTransformPoint(w);
            var q = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Vector3 position
        {
            get { return parentT is null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT is null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT is null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        /// <summary>
        /// Set only here; Unity's eulerAngles can also be read.
        /// </summary>
        public Vector3 eulerAngles { set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }
    }

    /// <summary>Instantiate: a deep copy of a hierarchy, as the engine makes it. Serialized fields
    /// (public or [SerializeField]) are copied; references into the copied hierarchy, lists, arrays
    /// and event listeners are pointed at the copies.</summary>
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool world, Action<Transform> place)
        {
            var srcGo = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool was = EngineHost.holdWake;
            EngineHost.holdWake = true;
            var copy = Copy(srcGo, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c)
                    CopyFields(c, (Component)pair.Value, map);
            copy.name = srcGo.name + "(Clone)";
            if (!(parent is null)) copy.transform.SetParent(parent, false);
            place?.Invoke(copy.transform);
            EngineHost.holdWake = was;
            if (!was && copy.activeInHierarchy) EngineHost.Activate(copy);
            return (Object)map[original];
        }

        static GameObject Copy(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components.Skip(1))
                if (!c.destroyed) map[c] = go.AddInternal(c.GetType());
            foreach (var child in src.transform.children)
                Copy(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly)
                        f.SetValue(dst, Map(f.GetValue(src), map));
        }

        static object Map(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var m)) return m;
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Map(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) nl.Add(Map(e, map));
                return nl;
            }
            if (v is Events.UnityEventBase ev) return ev.CloneMapped(d => Map(d, map));
            // Any other reference, such as a [Serializable] class held in a field, is shared
            // between original and copy here, while Unity copies its value; a public field of a
            // type Unity does not serialize, such as a Dictionary, is shared too, where Unity's
            // copy would keep its own initial value.
            return v;
        }
    }
}
