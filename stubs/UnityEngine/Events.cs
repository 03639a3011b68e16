// Stand-in for the Unity engine (UnityEngine.Events): UnityAction and UnityEvent listener lists.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        readonly List<UnityAction<T0, T1>> calls = new List<UnityAction<T0, T1>>();
        public void AddListener(UnityAction<T0, T1> call) { calls.Add(call); }
        public void Invoke(T0 a0, T1 a1) { foreach (var c in calls.ToArray()) c(a0, a1); }
    }
}
