// Stand-in for the Unity engine (Behaviour, MonoBehaviour, coroutines and yield instructions).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool enabledField = true;
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (this is MonoBehaviour mb && go != null && go.activeInHierarchy)
                {
                    if (value) EngineHost.Activate(mb); else EngineHost.Deactivate(mb, false);
                }
            }
        }
        public bool isActiveAndEnabled => enabledField && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, live, started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = EngineHost.FindMethod(GetType(), methodName, value?.GetType(), value != null);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return EngineHost.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine) => EngineHost.StopCoroutines(c => c.owner == this && c.root == routine);
        public void StopCoroutine(Coroutine routine) => EngineHost.StopCoroutines(c => c == routine);
        public void StopCoroutine(string methodName) => EngineHost.StopCoroutines(c => c.owner == this && c.methodName == methodName);
        public void StopAllCoroutines() => EngineHost.StopCoroutines(c => c.owner == this);

        public void Invoke(string methodName, float time) => EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, name = methodName, due = Time.time + time });
        /// <summary>
        /// There is no check on repeatRate here: a rate of zero or less runs once, like a plain
        /// Invoke, unlike Unity, which throws for a rate not above 0.00001.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, name = methodName, due = Time.time + time, rate = repeatRate });
        public void CancelInvoke() => EngineHost.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => EngineHost.invokes.RemoveAll(i => i.owner == this && i.name == methodName);
        public bool IsInvoking() => EngineHost.invokes.Exists(i => i.owner == this);
        public bool IsInvoking(string methodName) => EngineHost.invokes.Exists(i => i.owner == this && i.name == methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// The coroutine loop in EngineHost gives WaitForFixedUpdate no phase of its own. It resumes
    /// like a plain yield, in the next frame after Update, unlike Unity, which resumes it after
    /// FixedUpdate.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int waitFrame;
        internal float resumeAt;
        internal bool done;
    }
}
