// Stand-in for Unity: Input, Screen and Camera; the host feeds the pointer through StandIn, and the camera is a plain perspective projection from its transform (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal enum Kind { Down, Move, Up }
        static readonly Queue<(Kind kind, Vector3 pos)> Events = new Queue<(Kind, Vector3)>();
        static bool held, down, up;
        static Vector3 pointer;

        public static Vector3 mousePosition => pointer;
        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2 always read false, unlike Unity, which also
        /// reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        internal static void Feed(Kind kind, Vector3 pos) => Events.Enqueue((kind, pos));

        // Applies the queued pointer events; a press and a release never land in the same frame.
        internal static void BeginFrame()
        {
            down = up = false;
            while (Events.Count > 0)
            {
                var (kind, pos) = Events.Peek();
                if (kind == Kind.Up && held && down) break;
                if (kind == Kind.Down && up) break;
                Events.Dequeue();
                if (kind != Kind.Up) pointer = pos;
                if (kind == Kind.Down && !held) { held = true; down = true; }
                else if (kind == Kind.Up && held) { held = false; up = true; }
            }
        }

        internal static void Reset() { Events.Clear(); held = down = up = false; pointer = Vector3.zero; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is a fixed portrait size here, unlike Unity, which reports the real display's
        /// size.
        /// </summary>
        public static int width { get; } = 1080;
        public static int height { get; } = 1920;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        float aspect => (float)pixelWidth / pixelHeight;
        float tanHalf => MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public static Camera main
        {
            get
            {
                foreach (GameObject g in GameObject.Live.ToArray())
                    if (!g.destroyed && g.activeInHierarchy && g.tag == "MainCamera")
                        foreach (Component c in g.components)
                            if (c is Camera cam && !cam.destroyed && cam.enabled) return cam;
                return null;
            }
        }

        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z);
        // z of the screen point is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 v = ScreenToViewportPoint(p);
            Vector3 local = new Vector3((2 * v.x - 1) * tanHalf * aspect * v.z, (2 * v.y - 1) * tanHalf * v.z, v.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            if (Math.Abs(local.z) < 1e-6f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3((local.x / (local.z * tanHalf * aspect) + 1) * 0.5f, (local.y / (local.z * tanHalf) + 1) * 0.5f, local.z);
        }
    }
}
