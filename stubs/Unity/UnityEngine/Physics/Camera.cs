// Stand-in for the engine: Camera, with perspective or orthographic math on Screen.width/height.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, orthographicSize = 5f;
        public bool orthographic;
        float near = 0.3f, far = 1000f;
        Matrix4x4? custom;

        // the enabled camera tagged MainCamera on an active object
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));

        static float W => Screen.width;
        static float H => Screen.height;

        // stays as set until changed again
        public Matrix4x4 projectionMatrix
        {
            get => custom ?? (orthographic
                ? Matrix4x4.Ortho(-orthographicSize * W / H, orthographicSize * W / H, -orthographicSize, orthographicSize, near, far)
                : Matrix4x4.Perspective(fieldOfView, W / H, near, far));
            set => custom = value;
        }

        // view: camera space looks along -Z, the transform along +Z
        Matrix4x4 ViewProjection => projectionMatrix * Matrix4x4.TRS(transform.position, transform.rotation, new Vector3(1, 1, -1)).inverse;

        float Depth(Vector3 p) => Vector3.Dot(p - transform.position, transform.forward);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 n = ViewProjection.MultiplyPoint(position);
            return new Vector3((n.x + 1f) * 0.5f * W, (n.y + 1f) * 0.5f * H, Depth(position));
        }

        // the world points of a screen point on the near (z = -1) and far (z = 1) planes
        void Unproject(Vector3 s, out Vector3 a, out Vector3 b)
        {
            Matrix4x4 inv = ViewProjection.inverse;
            float x = s.x / W * 2f - 1f, y = s.y / H * 2f - 1f;
            a = inv.MultiplyPoint(new Vector3(x, y, -1f));
            b = inv.MultiplyPoint(new Vector3(x, y, 1f));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Unproject(position, out Vector3 a, out Vector3 b);
            return new Ray(a, b - a);
        }

        // position.z is the distance in front of the camera
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Unproject(position, out Vector3 a, out Vector3 b);
            float da = Depth(a), db = Depth(b);
            return Vector3.LerpUnclamped(a, b, (position.z - da) / (db - da));
        }
    }
}
