// Stand-in for Unity 4's Camera: projection settings and real projection maths from the camera's transform (screen 800 x 480, or the target texture).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] float m_NearClipPlane = 0.3f;
        [SerializeField] bool m_Orthographic;
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] float m_Depth;
        [SerializeField] RenderTexture m_TargetTexture;

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float fov { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }
        /// <summary>
        /// Derived only; Unity's aspect can also be set.
        /// </summary>
        public float aspect { get { return PixelWidth / PixelHeight; } }

        /// <summary>
        /// The full screen or target is used; Unity's pixel size follows the camera's viewport rect
        /// too.
        /// </summary>
        float PixelWidth { get { return m_TargetTexture != null ? m_TargetTexture.width : Screen.width; } }
        float PixelHeight { get { return m_TargetTexture != null ? m_TargetTexture.height : Screen.height; } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var t = transform;
            var v = Quaternion.Inverse(t.rotation) * (position - t.position);
            float w, h;
            if (m_Orthographic) { h = m_OrthographicSize; w = h * aspect; }
            else
            {
                h = Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * v.z;
                w = h * aspect;
            }
            return new Vector3((v.x / w + 1f) * 0.5f, (v.y / h + 1f) * 0.5f, v.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * PixelWidth, v.y * PixelHeight, v.z);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            var t = transform;
            float x = position.x * 2f - 1f, y = position.y * 2f - 1f;
            if (m_Orthographic)
            {
                var local = new Vector3(x * m_OrthographicSize * aspect, y * m_OrthographicSize, m_NearClipPlane);
                return new Ray(t.position + t.rotation * local, t.forward);
            }
            float h = Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            var dir = t.rotation * new Vector3(x * h * aspect, y * h, 1f);
            return new Ray(t.position + dir * m_NearClipPlane, dir);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(new Vector3(position.x / PixelWidth, position.y / PixelHeight, position.z));
        }
    }
}
