// The host's part of the engine stand-in, not Unity's: what Unity does around the scripts when it
// loads a scene and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Host
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static readonly List<GameObject> Objects = new();
        internal static readonly HashSet<KeyCode> Keys = new();
        private static readonly HashSet<MonoBehaviour> _started = new();
        private static MainThreadContext _context = new();

        // True while an async call is running or its continuation waits for a frame.
        public static bool Busy => _context.Busy;

        public static void NewScene()
        {
            Objects.Clear();
            Keys.Clear();
            _started.Clear();
            _context = new MainThreadContext();
        }

        public static void PressKey(KeyCode key)
        {
            Keys.Add(key);
        }

        public static void SetField(object target, string field, object value)
        {
            target.GetType().GetField(field, Members).SetValue(target, value);
        }

        /// <summary>
        /// One frame on the calling thread, which becomes the main thread: posted continuations,
        /// Start once before the first Update, Update, then the frame's key presses end.
        /// </summary>
        public static void Step()
        {
            SynchronizationContext.SetSynchronizationContext(_context);
            _context.RunPosted();
            foreach (var behaviour in ActiveBehaviours())
            {
                if (_started.Add(behaviour)) Call(behaviour, "Start");
            }
            foreach (var behaviour in ActiveBehaviours())
            {
                Call(behaviour, "Update");
            }
            Keys.Clear();
        }

        private static List<MonoBehaviour> ActiveBehaviours()
        {
            return Objects.Where(obj => obj.activeInHierarchy).SelectMany(obj => obj.components.OfType<MonoBehaviour>()).ToList();
        }

        // Exceptions are logged and the frame goes on, as in Unity.
        internal static void Call(Component component, string method)
        {
            try
            {
                component.GetType().GetMethod(method, Members, Type.EmptyTypes)?.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
