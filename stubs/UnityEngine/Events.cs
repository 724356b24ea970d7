// Stand-in for Unity's events (UnityEngine.Events) and the editor's way of wiring a button
// (UnityEditor.Events).
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Persistent listeners (set in the editor) survive Instantiate; runtime ones do not.</summary>
    public class UnityEvent
    {
        internal readonly List<(Object target, MethodInfo method)> m_Persistent = new List<(Object, MethodInfo)>();
        readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => m_Calls.Add(call);

        public void RemoveAllListeners() => m_Calls.Clear();

        public void Invoke()
        {
            foreach (var (target, method) in m_Persistent.ToArray())
            {
                if (target) method.CreateDelegate<UnityAction>(target)();
            }
            foreach (var call in m_Calls.ToArray()) call();
        }

        internal UnityEvent copy(Dictionary<Object, Object> map)
        {
            var e = new UnityEvent();
            foreach (var (target, method) in m_Persistent)
            {
                e.m_Persistent.Add((map.TryGetValue(target, out var copy) ? copy : target, method));
            }
            return e;
        }
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            unityEvent.m_Persistent.Add(((UnityEngine.Object)call.Target, call.Method));
        }
    }
}
