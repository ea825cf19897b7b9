// Stand-in for the Unity engine: Camera (state, and a plain projection from its Transform and the Screen size).
namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public partial class Camera : Behaviour
    {
        Matrix4x4? m_Projection;

        public static Camera main
        {
            get
            {
                // The first enabled camera found is returned and tags are ignored, whereas Unity
                // returns the first enabled camera tagged MainCamera.
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled) return c;
                return null;
            }
        }

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture { get; set; }
        public float[] layerCullDistances { get; set; } = new float[32];
        public bool useOcclusionCulling { get; set; } = true;

        // Rendering is inert: a manual render draws nothing.
        public void Render() { }
        /// <summary>
        /// The value always comes from the screen size and cannot be set, unlike Unity, where
        /// aspect has a setter.
        /// </summary>
        public float aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (m_Projection.HasValue) return m_Projection.Value;
                float n = nearClipPlane, f = farClipPlane;
                Matrix4x4 m = Matrix4x4.zero;
                if (orthographic)
                {
                    m.m00 = 1f / (orthographicSize * aspect); m.m11 = 1f / orthographicSize;
                    m.m22 = -2f / (f - n); m.m23 = -(f + n) / (f - n); m.m33 = 1f;
                }
                else
                {
                    float t = 1f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
                    m.m00 = t / aspect; m.m11 = t;
                    m.m22 = -(f + n) / (f - n); m.m23 = -2f * f * n / (f - n); m.m32 = -1f;
                }
                return m;
            }
            set { m_Projection = value; }
        }


        // Screen pixels per world unit at distance 1 (perspective) or at any distance (orthographic).
        float PixelsPerUnit(float z)
        {
            float half = Screen.height * 0.5f;
            if (orthographic) return half / orthographicSize;
            return half / (Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f) * z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float k = orthographic ? PixelsPerUnit(1f) : (local.z != 0f ? PixelsPerUnit(local.z) : 0f);
            return new Vector3(Screen.width * 0.5f + local.x * k, Screen.height * 0.5f + local.y * k, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float z = position.z;
            float k = orthographic ? PixelsPerUnit(1f) : (z != 0f ? PixelsPerUnit(z) : float.PositiveInfinity);
            Vector3 local = new Vector3((position.x - Screen.width * 0.5f) / k, (position.y - Screen.height * 0.5f) / k, z);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.forward : near - transform.position;
            return new Ray(near, dir);
        }
    }
}
