// Stand-in for Unity's Camera, Screen and ScreenOrientation: a perspective camera over the whole
// screen, with plain projection maths from its transform; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> s_All = new List<Camera>();

        static Camera()
        {
            Engine.Resetting += () => s_All.Clear();
        }

        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] float m_NearClipPlane = 0.3f;

        public Camera()
        {
            s_All.Add(this);
        }

        /// The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                s_All.RemoveAll(c => c == null);
                return s_All.Find(c => c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera");
            }
        }

        /// Vertical field of view in degrees.
        public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }

        /// Lens focal length in mm for the default 24 mm sensor height; kept in step with fieldOfView.
        public float focalLength
        {
            get => 24f * 0.5f / MathF.Tan(m_FieldOfView * 0.5f * MathF.PI / 180f);
            set => m_FieldOfView = 2f * MathF.Atan(24f * 0.5f / value) * 180f / MathF.PI;
        }

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)Screen.width / Screen.height;

        /// Direction in camera space (+z forward) through a screen pixel, at unit depth.
        Vector3 ViewDirection(Vector3 screen)
        {
            float tan = MathF.Tan(m_FieldOfView * 0.5f * MathF.PI / 180f);
            float x = (2f * screen.x / pixelWidth - 1f) * tan * aspect;
            float y = (2f * screen.y / pixelHeight - 1f) * tan;
            return new Vector3(x, y, 1f);
        }

        /// Ray from the near clip plane through the pixel (z of the position is ignored).
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 v = transform.rotation * ViewDirection(pos);
            return new Ray(transform.position + v * m_NearClipPlane, v);
        }

        /// position.z is the distance in front of the camera, along its forward axis.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + transform.rotation * (ViewDirection(position) * position.z);
        }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        Landscape = 3,
        LandscapeRight = 4,
    }

    public static class Screen
    {
        static Screen()
        {
            Engine.Resetting += () => orientation = ScreenOrientation.Portrait;
        }

        /// A portrait phone screen.
        public static int width => 1080;
        public static int height => 1920;

        /// Kept as set: the desktop host has no display to rotate, so width and height stay as they are.
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }
}
