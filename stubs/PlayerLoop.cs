/* A stand-in for the Unity engine's frame loop, keyboard input and console. */
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /* one frame: Start where it is due, Update, LateUpdate, the physics step, then the texts set in the frame */
        public static void Frame()
        {
            Input.NextFrame();
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
            {
                if (!behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (string message in new string[] { "Update", "LateUpdate" })
            {
                foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
                {
                    if (behaviour.started && behaviour.gameObject.activeInHierarchy)
                    {
                        behaviour.Call(message);
                    }
                }
            }
            // Bodies step once a frame, after LateUpdate; Unity steps physics at a fixed rate,
            // before Update.
            foreach (Rigidbody body in Active<Rigidbody>())
            {
                body.Step();
            }
            foreach (Text text in Text.changed)
            {
                Console.WriteLine(text.text);
            }
            Text.changed.Clear();
        }

        /* forgets every object, as loading another scene does */
        public static void UnloadScene()
        {
            GameObject.all.Clear();
        }

        internal static List<T> Active<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject gameObject in GameObject.all)
            {
                if (gameObject.activeInHierarchy)
                {
                    foreach (Component component in gameObject.components)
                    {
                        if (component is T)
                        {
                            found.Add((T)component);
                        }
                    }
                }
            }
            return found;
        }
    }

    public static class Input
    {
        private static List<char> pressed = new List<char>();
        private static List<char> down = new List<char>();

        /* the key counts as down in the next frame */
        public static void PressKey(char key)
        {
            pressed.Add(key);
        }

        /* "Jump" is the space bar */
        public static bool GetButtonDown(string buttonName)
        {
            // Only "Jump", bound to the space bar, is known here, and any other name gives false;
            // Unity looks the name up in its input settings and throws for one that is not set up.
            return buttonName == "Jump" && down.Contains(' ');
        }

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new List<char>();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
