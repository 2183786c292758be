// Stand-in for DigitalRune Geometry.Collisions, written for this game: ray picking against the rigid
// bodies of a Simulation, reported as contact sets.
using System.Collections.Generic;
using System.Linq;
using DigitalRune.Geometry.Shapes;
using DigitalRune.Mathematics.Algebra;
using DigitalRune.Physics;
using Microsoft.Xna.Framework;

namespace DigitalRune.Geometry.Collisions
{
    /// <summary>Wraps a geometric object so that it can take part in collision queries.</summary>
    public class CollisionObject
    {
        /// <summary>Creates a collision object for a geometric object.</summary>
        public CollisionObject(IGeometricObject geometricObject)
        {
            GeometricObject = geometricObject;
        }

        /// <summary>The wrapped geometric object.</summary>
        public IGeometricObject GeometricObject { get; }

        /// <summary>The collision group; kept but not used for filtering.</summary>
        public int CollisionGroup { get; set; }
    }

    /// <summary>Answers collision queries against the rigid bodies of a simulation.</summary>
    public class CollisionDomain
    {
        private readonly Simulation simulation;

        internal CollisionDomain(Simulation simulation)
        {
            this.simulation = simulation;
        }

        /// <summary>
        /// Casts a ray collision object against every rigid body. Returns one contact set per body
        /// hit, nearest first (only the nearest when the ray stops at its first hit).
        /// </summary>
        public IEnumerable<ContactSet> GetContacts(CollisionObject ray)
        {
            var rayShape = (RayShape)ray.GeometricObject.Shape;
            Pose rayPose = ray.GeometricObject.Pose;
            Vector3 origin = rayPose.ToWorldPosition(rayShape.Origin);
            Vector3 direction = rayPose.ToWorldDirection(rayShape.Direction);

            var hits = new List<(float Distance, ContactSet Set)>();
            foreach (RigidBody body in simulation.RigidBodies)
            {
                Pose pose = body.Pose;
                Vector3 localOrigin = pose.ToLocalPosition(origin);
                Vector3 localDirection = pose.ToLocalDirection(direction);
                if (!body.Shape.RayCast(localOrigin, localDirection, rayShape.Length,
                    out float distance, out Vector3 localNormal))
                {
                    continue;
                }
                Vector3 world = origin + direction * distance;
                var contact = new Contact
                {
                    PositionAWorld = Vector3F.FromXna(world),
                    PositionBWorld = Vector3F.FromXna(world),
                    PositionALocal = Vector3F.FromXna(world - origin),
                    PositionBLocal = Vector3F.FromXna(localOrigin + localDirection * distance),
                    Normal = Vector3F.FromXna(pose.ToWorldDirection(localNormal)),
                };
                hits.Add((distance, new ContactSet(ray, body.CollisionObject, contact)));
            }

            IEnumerable<ContactSet> ordered = hits.OrderBy(h => h.Distance).Select(h => h.Set);
            return rayShape.StopsAtFirstHit ? ordered.Take(1).ToList() : ordered.ToList();
        }
    }

    /// <summary>The contacts between two collision objects.</summary>
    public class ContactSet
    {
        private readonly Contact[] contacts;

        internal ContactSet(CollisionObject objectA, CollisionObject objectB, params Contact[] contacts)
        {
            ObjectA = objectA;
            ObjectB = objectB;
            this.contacts = contacts;
        }

        /// <summary>The first object (the ray in ray queries).</summary>
        public CollisionObject ObjectA { get; }

        /// <summary>The second object (the body hit in ray queries).</summary>
        public CollisionObject ObjectB { get; }

        /// <summary>The number of contacts.</summary>
        public int Count
        {
            get { return contacts.Length; }
        }

        /// <summary>Gets a contact by index.</summary>
        public Contact this[int index]
        {
            get { return contacts[index]; }
        }
    }

    /// <summary>A single contact point.</summary>
    public class Contact
    {
        /// <summary>The contact point on object A in world space.</summary>
        public Vector3F PositionAWorld { get; internal set; }

        /// <summary>The contact point on object B in world space.</summary>
        public Vector3F PositionBWorld { get; internal set; }

        /// <summary>The contact point relative to object A (for a ray, relative to its origin).</summary>
        public Vector3F PositionALocal { get; internal set; }

        /// <summary>The contact point in object B's local frame.</summary>
        public Vector3F PositionBLocal { get; internal set; }

        /// <summary>The world-space surface normal of object B at the contact.</summary>
        public Vector3F Normal { get; internal set; }
    }
}
