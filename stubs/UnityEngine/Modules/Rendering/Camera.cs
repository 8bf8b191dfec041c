// Stand-in for UnityEngine's Camera: keeps the settings scripts set; renders nothing.
// WorldToScreenPoint is a plain perspective projection onto a Screen-sized view.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, farClipPlane = 1000f;
        public float[] layerCullDistances = new float[32];
        public RenderTexture targetTexture;

        // The first enabled camera tagged "MainCamera", else the first camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.gameObject.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        public void Render() { }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Quaternion r = transform.rotation;
            Vector3 d = new Quaternion(-r.x, -r.y, -r.z, r.w) * (position - transform.position);
            float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * d.z;
            float w = h * Screen.width / Screen.height;
            return new Vector3(Screen.width * 0.5f * (1f + d.x / w), Screen.height * 0.5f * (1f + d.y / h), d.z);
        }
    }
}
