// A plain stand-in for the Unity engine, which is not rebuilt here: only the members the game's scripts
// call, behaving as Unity does where they rely on it. Host, at the bottom, is the host's part and not
// a Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class Transform { }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// A running coroutine: resumed by Host.Step once its wait has passed in game time.
    /// </summary>
    public sealed class Coroutine
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal static float time;

        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Resume()
        {
            if (!routine.MoveNext())
            {
                running.Remove(this);
                return;
            }
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            resumeAt = wait == null ? time : time + wait.seconds;
        }

        internal bool IsDue()
        {
            return running.Contains(this) && resumeAt <= time;
        }
    }

    public class MonoBehaviour
    {
        internal bool awoken;

        public GameObject gameObject { get; internal set; }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            Coroutine.running.Add(coroutine);
            coroutine.Resume();
            return coroutine;
        }

        // Unity calls its messages (Awake, OnEnable, OnDisable) whatever their access.
        internal void Send(string message)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                method.Invoke(this, null);
        }
    }

    public class GameObject
    {
        readonly List<MonoBehaviour> components = new List<MonoBehaviour>();

        public bool activeSelf { get; private set; } = true;

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (activeSelf)
                Enable(component);
            return component;
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf)
                return;
            activeSelf = value;
            foreach (MonoBehaviour component in components)
            {
                if (value)
                {
                    Enable(component);
                }
                else
                {
                    Coroutine.running.RemoveAll(c => c.owner == component);
                    component.Send("OnDisable");
                }
            }
        }

        static void Enable(MonoBehaviour component)
        {
            if (!component.awoken)
            {
                component.awoken = true;
                component.Send("Awake");
            }
            component.Send("OnEnable");
        }
    }

    /// <summary>
    /// The host's part, not a Unity API: what the editor's scene and the player loop do.
    /// </summary>
    public static class Host
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Loads a component as a scene file would: on a new inactive GameObject, with each
        /// [SerializeField] Text, GameObject and Transform field given a new object.
        /// </summary>
        public static T Load<T>() where T : MonoBehaviour, new()
        {
            GameObject holder = new GameObject();
            holder.SetActive(false);
            T component = holder.AddComponent<T>();
            foreach (FieldInfo field in typeof(T).GetFields(Fields))
            {
                if (!field.IsDefined(typeof(SerializeField)))
                    continue;
                if (field.FieldType == typeof(UI.Text) || field.FieldType == typeof(GameObject) || field.FieldType == typeof(Transform))
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
            }
            return component;
        }

        /// <summary>
        /// Steps one frame: advances game time by delta and resumes the coroutines that are due.
        /// </summary>
        public static void Step(float delta)
        {
            Coroutine.time += delta;
            foreach (Coroutine coroutine in Coroutine.running.ToArray())
            {
                if (coroutine.IsDue())
                    coroutine.Resume();
            }
        }

        /// <summary>
        /// What each serialized Text and GameObject field shows: a Text's text, a GameObject
        /// "shown" or "hidden".
        /// </summary>
        public static Dictionary<string, string> Shown(MonoBehaviour component)
        {
            Dictionary<string, string> shown = new Dictionary<string, string>();
            foreach (FieldInfo field in component.GetType().GetFields(Fields))
            {
                object value = field.IsDefined(typeof(SerializeField)) ? field.GetValue(component) : null;
                if (value is UI.Text text)
                    shown[field.Name] = text.text;
                else if (value is GameObject gameObject)
                    shown[field.Name] = gameObject.activeSelf ? "shown" : "hidden";
            }
            return shown;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text
    {
        public string text { get; set; } = "";
    }
}
