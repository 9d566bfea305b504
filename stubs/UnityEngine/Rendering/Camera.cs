// Stand-in for the engine's Camera: an orthographic mapping over a 1920×1080 screen; renders nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal const float ScreenWidth = 1920f;
        internal const float ScreenHeight = 1080f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.AllLive())
                {
                    if (!go.activeInHierarchy || go.tag != "MainCamera") continue;
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled) return camera;
                }
                return null;
            }
        }

        /// <summary>Half the view height in world units.</summary>
        public float orthographicSize { get; set; } = 5f;

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / ScreenWidth, position.y / ScreenHeight, position.z);
        }

        /// <summary>The camera looks along +z; z of the result is the camera's z plus the given distance.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float halfHeight = orthographicSize;
            float halfWidth = orthographicSize * ScreenWidth / ScreenHeight;
            return new Vector3(c.x + (position.x - 0.5f) * 2f * halfWidth, c.y + (position.y - 0.5f) * 2f * halfHeight, c.z + position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }
    }
}
