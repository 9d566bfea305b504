// Stand-in for the engine's Rigidbody2D: plain velocity integration, no solver.
namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        private Vector2 _force;

        public Vector2 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public float gravityScale { get; set; } = 1f;
        /// <summary>Kinematic bodies move by their velocity but take no gravity or forces.</summary>
        public bool isKinematic { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
        /// <summary>The body's angle in degrees (no angular motion is simulated).</summary>
        public float rotation { get; private set; }

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
            set
            {
                if (value) constraints |= RigidbodyConstraints2D.FreezeRotation;
                else constraints &= ~RigidbodyConstraints2D.FreezeRotation;
            }
        }

        /// <summary>Force mode: the sum of the forces is applied at the next physics step as force / mass × step.</summary>
        public void AddForce(Vector2 force)
        {
            _force = new Vector2(_force.x + force.x, _force.y + force.y);
        }

        public void SetRotation(float angle)
        {
            rotation = angle;
            transform.rotation = Quaternion.Euler(0f, 0f, angle);
        }

        /// <summary>One fixed step: gravity and forces into the velocity (dynamic bodies), then the velocity into the position.</summary>
        internal void Integrate(float dt)
        {
            Vector2 v = velocity;
            if (!isKinematic)
            {
                v.x += _force.x / mass * dt;
                v.y += (_force.y / mass + Physics2D.GravityY * gravityScale) * dt;
            }
            _force = new Vector2(0f, 0f);
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0f;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0f;
            velocity = v;
            if (v.x != 0f || v.y != 0f)
            {
                Vector3 p = transform.position;
                transform.position = new Vector3(p.x + v.x * dt, p.y + v.y * dt, p.z);
            }
        }
    }
}
