// Stand-in for the engine's Collision2D: the other side of a contact, with one contact point.
namespace UnityEngine
{
    public class Collision2D
    {
        private readonly ContactPoint2D _contact;

        internal Collision2D(Collider2D other, Vector2 point)
        {
            collider = other;
            _contact = new ContactPoint2D(point);
        }

        /// <summary>The other collider of the contact.</summary>
        public Collider2D collider { get; }
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }

        /// <summary>There is one contact: a point between the two shapes.</summary>
        public ContactPoint2D GetContact(int index)
        {
            return _contact;
        }
    }
}
