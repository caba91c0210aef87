// Stands in for Unity's camera, physics ray casts, Animator and ParticleSystem.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.Scene())
                {
                    if (c is Camera cam && cam.enabled && cam.tag == "MainCamera")
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        // Orthographic, looking along +z without rotation.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(
                c.x + (p.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
                c.y + (p.y / Screen.height * 2f - 1f) * orthographicSize,
                c.z + p.z);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
    }

    public static class Physics
    {
        // Boxes are axis-aligned: centre at the transform's position, size its lossy scale.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (Component c in Engine.Scene())
            {
                if (!(c is BoxCollider) || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector3 centre = c.transform.position;
                Vector3 half = c.transform.lossyScale / 2f;
                // near starts at 0, so a ray whose origin lies inside a box hits it at distance 0;
                // Unity's Raycast does not report colliders that contain the ray origin.
                float near = 0f;
                float far = maxDistance;
                if (Slab(ray.origin.x, ray.direction.x, centre.x, half.x, ref near, ref far)
                    && Slab(ray.origin.y, ray.direction.y, centre.y, half.y, ref near, ref far)
                    && Slab(ray.origin.z, ray.direction.z, centre.z, half.z, ref near, ref far)
                    && (!found || near < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { collider = (Collider)c, distance = near };
                }
            }
            return found;
        }

        static bool Slab(float o, float d, float centre, float half, ref float near, ref float far)
        {
            float lo = centre - System.Math.Abs(half);
            float hi = centre + System.Math.Abs(half);
            if (d == 0)
            {
                return o >= lo && o <= hi;
            }
            float t1 = (lo - o) / d;
            float t2 = (hi - o) / d;
            near = System.Math.Max(near, System.Math.Min(t1, t2));
            far = System.Math.Min(far, System.Math.Max(t1, t2));
            return near <= far;
        }
    }

    public class Animator : Behaviour
    {
        internal string state;

        // No state machine here: a trigger changes nothing.
        public void SetTrigger(string name)
        {
        }

        /// <summary>
        /// layer and normalizedTime are ignored here; Unity uses them to pick the layer and the
        /// start time within the state.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            state = stateName;
        }
    }

    public class ParticleSystem : Component
    {
        // Nothing is drawn here.
        public void Play(bool withChildren = true)
        {
        }
    }
}
