// The engine stand-in's own player loop, for the host: not a Unity API. It runs one frame at a
// time, takes this frame's touches, and holds the registered scenes and assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class StandInPlayer
    {
        /// <summary>Where PlayerPrefs.Save writes; null keeps them in memory only.</summary>
        public static string prefsPath;
        internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        static readonly List<(MonoBehaviour owner, string method, float due)> s_Invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Routine> s_Routines = new List<Routine>();
        static int s_Frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float due;
            public int frame;
        }

        public static void RegisterScene(string name, Action build) => s_Scenes[name] = build;

        public static void RegisterAsset(string path, Object asset) => s_Assets[path] = asset;

        public static void SetTouches(params Touch[] touches)
        {
            Input.s_Touches = touches;
            if (touches.Length > 0) Input.s_Mouse = touches[0].position;
        }

        /// <summary>
        /// One frame of 1/60 s: Start for new behaviours, Update, due invokes and coroutines, then
        /// queued destroys.
        /// </summary>
        public static void RunFrame()
        {
            s_Frame++;
            Time.time += Time.deltaTime;
            foreach (var b in Behaviour.s_Live.ToArray())
            {
                if (!b.m_Started && b.isActiveAndEnabled)
                {
                    b.m_Started = true;
                    b.send("Start");
                }
            }
            foreach (var b in Behaviour.s_Live.ToArray())
            {
                if (b.m_Started && b.isActiveAndEnabled) b.send("Update");
            }
            foreach (var invoke in s_Invokes.Where(i => i.due <= Time.time).ToArray())
            {
                s_Invokes.Remove(invoke);
                invoke.owner.send(invoke.method);
            }
            foreach (var routine in s_Routines.Where(r => r.frame < s_Frame && r.due <= Time.time).ToArray())
            {
                if (!step(routine)) s_Routines.Remove(routine);
            }
            Object.destroyQueued();
            Input.s_Touches = new Touch[0];
        }

        internal static void addInvoke(MonoBehaviour owner, string method, float time) => s_Invokes.Add((owner, method, Time.time + time));

        internal static void startRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (step(routine)) s_Routines.Add(routine);
        }

        /// <summary>Runs a coroutine to its next yield: null waits a frame, WaitForSeconds scaled time.</summary>
        static bool step(Routine routine)
        {
            try
            {
                if (!routine.body.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            routine.due = Time.time + ((routine.body.Current as WaitForSeconds)?.m_Seconds ?? 0);
            routine.frame = s_Frame;
            return true;
        }

        /// <summary>Invokes and coroutines stop when their behaviour is deactivated or destroyed.</summary>
        internal static void stopAll(Behaviour owner)
        {
            s_Invokes.RemoveAll(i => i.owner == owner);
            s_Routines.RemoveAll(r => r.owner == owner);
        }
    }
}
