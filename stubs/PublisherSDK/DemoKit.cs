// Stand-in for the publisher SDK's demo kit (FenvaDex.Union) that Demo_SplashAd came with:
// singletons, toasts and the log, and the dispatcher that brings the SDK's reports on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FenvaDex.Union
{
    public interface IFunctionDispatcher
    {
        void FunctionDispatch(string itemNameId);
    }

    public class Singeton<T> where T : class, new()
    {
        static T s_Instance;

        public static T Instance => s_Instance ??= new T();
    }

    public class MonoSingletonBase<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T s_Instance;

        /// <summary>Made when first needed, on an object that survives scene loads.</summary>
        public static T Instance
        {
            get
            {
                if (!s_Instance)
                {
                    var go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    s_Instance = go.AddComponent<T>();
                }
                return s_Instance;
            }
        }
    }

    public class ToastManager : MonoSingletonBase<ToastManager>
    {
        public void ShowToast(string message) => Debug.Log("Toast: " + message);
    }

    public static class Log
    {
        public static void D(string message) => Debug.Log(message);
        public static void E(string message) => Debug.LogError(message);
    }

    /// <summary>Runs posted tasks on the next frame, never inside the call that posted them.</summary>
    public class UnityDispatcher : MonoSingletonBase<UnityDispatcher>
    {
        static readonly List<Action> s_Tasks = new List<Action>();

        public static void PostTask(Action task)
        {
            _ = Instance;
            s_Tasks.Add(task);
        }

        void Update()
        {
            var tasks = s_Tasks.ToArray();
            s_Tasks.Clear();
            foreach (var task in tasks) task();
        }
    }

    public static class LiteDataUtil
    {
        public static void SetOpenId(string openId) => Debug.Log("LiteDataUtil: open id " + openId);
    }

    public static class LoginFunctionScript
    {
        public static void pollingCustomerSystemRedNumberSample() => Debug.Log("LoginFunctionScript: customer system red number polled");
    }

    public static class ApmAgent
    {
        public static void Init() => Debug.Log("ApmAgent: init");
    }
}
