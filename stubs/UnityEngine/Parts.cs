// Stand-in for the Unity engine (not the engine): plain parts (UI, rendering, physics, navigation, audio,
// events, pointer handlers) and a stand-in of Android's JVM that says each call it is given.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Mesh : Object { }
    public class Texture : Object { }
    public class RenderTexture : Texture
    {
        /// <summary>
        /// Width, height and depth are ignored here.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { }
    }

    public class Renderer : Component { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
    public class Collider : Component { public bool enabled = true; }

    public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;

        /// <summary>Moves the body by its velocity unless its position is frozen.</summary>
        internal void Move(float dt)
        {
            // Only velocity moves the body here: useGravity, collisions and the rotation flags
            // have no effect, unlike Unity's physics, and any set bit of FreezePosition stops
            // movement on all three axes, where Unity freezes just that axis.
            if ((constraints & RigidbodyConstraints.FreezePosition) == 0) transform.position += velocity * dt;
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// These do nothing here; Unity's Animator passes the values to its controller.
        /// </summary>
        public void SetFloat(string name, float value) { }
        public void SetTrigger(string name) { }
        public void SetBool(string name, bool value) { }
    }
    public class AnimationClip : Object { }
    public class AnimationState { public float speed = 1; }
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationState this[string name] { get { return states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState(); } }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
    public class AudioListener : Behaviour { }
    public class Camera : Behaviour { public RenderTexture targetTexture; }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 destination;
        /// <summary>
        /// Always returns true with no path search, and Move walks a straight line; Unity can
        /// return false, for instance when the agent is not on a navigation mesh, and its agent
        /// follows the mesh.
        /// </summary>
        public bool SetDestination(Vector3 target) { destination = target; return true; }

        /// <summary>Walks the transform toward the destination at its speed.</summary>
        internal void Move(float dt) { transform.position = Vector3.MoveTowards(transform.position, destination, speed * dt); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
    public class RawImage : Graphic { public Texture texture; }
    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        protected List<Delegate> listeners = new List<Delegate>();

        /// <summary>A copy whose listeners on copied objects call the copies, as Instantiate does.</summary>
        internal UnityEventBase CloneMapped(Func<object, object> map)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.listeners = listeners.Select(d => d.Target is Object && map(d.Target) != d.Target
                ? Delegate.CreateDelegate(d.GetType(), map(d.Target), d.Method) : d).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void Invoke() { foreach (UnityAction l in listeners.ToList()) l(); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position;
    }
}

namespace UnityEngine
{
    public static class AndroidJNI
    {
        public static int AttachCurrentThread() { Console.WriteLine("[jvm] AttachCurrentThread"); return 0; }
    }

    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Console.WriteLine("[jvm] new " + className + "(" + string.Join(", ", args) + ")");
        }
        protected AndroidJavaObject(string className, bool quiet) { this.className = className; }
        public void Call(string methodName, params object[] args) { Say(methodName, args); }
        public void CallStatic(string methodName, params object[] args) { Say(methodName, args); }
        public T GetStatic<T>(string fieldName)
        {
            Say(fieldName, null);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName, true) : default(T);
        }
        void Say(string member, object[] args)
        {
            Console.WriteLine("[jvm] " + className + "." + member + (args == null ? "" : "(" + string.Join(", ", args) + ")"));
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { Console.WriteLine("[jvm] class " + className); }
    }

    /// <summary>A C# object that the Java side calls by method name.</summary>
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, args);
            return null;
        }
    }
}
