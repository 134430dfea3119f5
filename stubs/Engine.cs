// A stand-in for the Unity engine, written from the scripts' own calls; it is not Unity.
// Time, input, screen, GUI text, rendering data and the other small engine parts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // One fixed step of 0.02 s a frame.
    public static class Time
    {
        internal static int frame;
        public static float deltaTime => 0.02f;
        public static float time => frame * deltaTime;
    }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> buttons = new HashSet<string>();
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
    }

    // Draws nothing: keeps the text of the last frame for the host.
    public static class GUI
    {
        internal static readonly List<string> drawn = new List<string>();
        public static void Box(Rect position, string text) => Label(position, text);

        public static void Label(Rect position, string text)
        {
            if (text != "")
                drawn.Add(text);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static void LoadLevel(int index) => loadedLevel = index;
    }

    public class Camera : Behaviour
    {
        public static Camera main => (Camera)Host.objects.Find(g => g.Live && g.tag == "MainCamera" && g.GetComponent(typeof(Camera)) != null)?.GetComponent(typeof(Camera));
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public class GUITexture : Behaviour
    {
        public Texture2D texture;
        public Rect pixelInset;
    }

    // Each renderer holds its own material, as the engine's renderer.material gives.
    public struct Material
    {
        public Color color = new Color(1, 1, 1, 1);
        public Material() { }
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }
}
