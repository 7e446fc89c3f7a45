// Stand-in for the Unity engine's player loop: the one entry that plays frames of the scene, and a
// reset for tests. Not the engine's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Length of a frame and of a fixed step, in seconds.</summary>
        public const float Step = 0.02f;

        /// <summary>Every object in the scene, in the order they were made.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();

        static double fixedTimeDue;

        /// <summary>
        /// Plays the given seconds of frames (at least one). Each frame starts the scripts of active
        /// objects that have not started, runs FixedUpdate once per 0.02 s of game time, then Update.
        /// </summary>
        public static void Play(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / Step));
            for (int frame = 0; frame < frames; frame++)
            {
                foreach (MonoBehaviour script in Scripts()) Send(script, null);
                for (fixedTimeDue += Step * Time.timeScale; fixedTimeDue >= Step - 1e-6; fixedTimeDue -= Step)
                {
                    Time.deltaTime = Step;
                    foreach (MonoBehaviour script in Scripts()) Send(script, "FixedUpdate");
                }
                Time.deltaTime = Step * Time.timeScale;
                foreach (MonoBehaviour script in Scripts()) Send(script, "Update");
            }
        }

        public static void Reset()
        {
            objects.Clear();
            fixedTimeDue = 0;
            Time.timeScale = 1;
            Time.deltaTime = 0;
            Input.joysticks.Clear();
            Input.heldButtons.Clear();
            Application.isQuitting = false;
        }

        static List<MonoBehaviour> Scripts() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        /// <summary>Calls Start once if due, then the named message, on a script of an active object.</summary>
        internal static void Send(Component script, string message, params object[] args)
        {
            if (!script.gameObject.activeInHierarchy) return;
            if (!script.started)
            {
                script.started = true;
                Call(script, "Start", null);
            }
            if (message != null) Call(script, message, args);
        }

        static void Call(Component script, string message, object[] args) =>
            script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
}
