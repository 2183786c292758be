// Stand-in for DigitalRune Physics (Simulation, RigidBody, materials and force effects), written for
// this game. A dynamic body rests until it receives an impulse, then flies under the force effects
// until it lands on a static plane. There is no rotation, no solver and no body-body collision.
using System;
using System.Collections.Generic;
using DigitalRune.Geometry;
using DigitalRune.Geometry.Collisions;
using DigitalRune.Geometry.Shapes;
using DigitalRune.Mathematics.Algebra;
using DigitalRune.Physics.ForceEffects;
using DigitalRune.Physics.Materials;
using Microsoft.Xna.Framework;

namespace DigitalRune.Physics
{
    /// <summary>How a rigid body moves.</summary>
    public enum MotionType
    {
        /// <summary>Never moves.</summary>
        Static,

        /// <summary>Moves when pushed by an impulse.</summary>
        Dynamic,
    }

    /// <summary>Mass properties; this replacement computes mass from the shape and ignores it.</summary>
    public class MassFrame
    {
    }

    /// <summary>A body with a shape and a pose that takes part in a simulation.</summary>
    public class RigidBody : IGeometricObject
    {
        /// <summary>Creates a body with a default material.</summary>
        public RigidBody(Shape shape)
            : this(shape, null, null)
        {
        }

        /// <summary>Creates a body; a null material gets a default one, the mass frame is ignored.</summary>
        public RigidBody(Shape shape, MassFrame massFrame, UniformMaterial material)
        {
            Shape = shape;
            Material = material ?? new UniformMaterial();
            CollisionObject = new CollisionObject(this);
            float volume = shape.Volume;
            Mass = volume > 0 ? volume * 1000 : 1;
        }

        /// <summary>The name.</summary>
        public string Name { get; set; }

        /// <summary>The pose in world space.</summary>
        public Pose Pose { get; set; } = Pose.Identity;

        /// <summary>The shape in local coordinates.</summary>
        public Shape Shape { get; }

        /// <summary>Whether the body is static or dynamic.</summary>
        public MotionType MotionType { get; set; } = MotionType.Dynamic;

        /// <summary>The material (friction is kept but not simulated).</summary>
        public UniformMaterial Material { get; set; }

        /// <summary>The collision object wrapping this body.</summary>
        public CollisionObject CollisionObject { get; }

        /// <summary>Mass in kilograms: 1000 kg/m^3 for boxes and cylinders, otherwise 1 kg.</summary>
        internal float Mass { get; }

        /// <summary>Linear velocity in metres per second.</summary>
        internal Vector3 Velocity { get; set; }

        /// <summary>Whether the body is in flight (moved by the simulation).</summary>
        internal bool IsMoving { get; set; }

        /// <summary>Puts the body to rest until the next impulse.</summary>
        public void Sleep()
        {
            IsMoving = false;
            Velocity = Vector3.Zero;
        }

        /// <summary>Adds impulse / mass to the velocity of a dynamic body; the point only matters for rotation, which is not simulated.</summary>
        public void ApplyImpulse(Vector3F impulse, Vector3F positionWorld)
        {
            if (MotionType != MotionType.Dynamic)
            {
                return;
            }
            Velocity += impulse.ToXna() / Mass;
            IsMoving = true;
        }
    }

    /// <summary>Holds rigid bodies and force effects and advances them in time.</summary>
    public class Simulation
    {
        /// <summary>Creates an empty simulation.</summary>
        public Simulation()
        {
            CollisionDomain = new CollisionDomain(this);
        }

        /// <summary>The rigid bodies.</summary>
        public List<RigidBody> RigidBodies { get; } = new List<RigidBody>();

        /// <summary>The force effects, applied in order to bodies in flight.</summary>
        public List<ForceEffect> ForceEffects { get; } = new List<ForceEffect>();

        /// <summary>Answers ray queries against the rigid bodies.</summary>
        public CollisionDomain CollisionDomain { get; }

        /// <summary>Advances the bodies in flight by the given time.</summary>
        public void Update(float deltaSeconds)
        {
            foreach (RigidBody body in RigidBodies)
            {
                if (body.MotionType != MotionType.Dynamic || !body.IsMoving)
                {
                    continue;
                }
                foreach (ForceEffect effect in ForceEffects)
                {
                    effect.Apply(body, deltaSeconds);
                }
                Vector3 oldPosition = body.Pose.Position.ToXna();
                Vector3 newPosition = oldPosition + body.Velocity * deltaSeconds;
                body.Pose = new Pose(Vector3F.FromXna(newPosition), body.Pose.Orientation);
                LandOnPlanes(body, oldPosition, newPosition);
            }
        }

        /// <summary>Stops a body whose lowest point crossed a static plane during the step, keeping it on the plane.</summary>
        private void LandOnPlanes(RigidBody body, Vector3 oldPosition, Vector3 newPosition)
        {
            foreach (RigidBody other in RigidBodies)
            {
                if (other.MotionType != MotionType.Static || !(other.Shape is PlaneShape plane))
                {
                    continue;
                }
                Vector3 normal = other.Pose.ToWorldDirection(plane.Normal);
                float offset = plane.DistanceFromOrigin + Vector3.Dot(normal, other.Pose.Position.ToXna());
                float reach = body.Shape.MaxExtent(body.Pose.ToLocalDirection(-normal));
                float before = Vector3.Dot(normal, oldPosition) - reach - offset;
                float after = Vector3.Dot(normal, newPosition) - reach - offset;
                if (before >= -1e-3f && after < 0)
                {
                    body.Pose = new Pose(Vector3F.FromXna(newPosition - normal * after), body.Pose.Orientation);
                    body.Sleep();
                    return;
                }
            }
        }
    }
}

namespace DigitalRune.Physics.Materials
{
    /// <summary>A material with the same friction everywhere (not used by the simulation).</summary>
    public class UniformMaterial
    {
        /// <summary>Friction while sliding.</summary>
        public float DynamicFriction { get; set; } = 0.5f;

        /// <summary>Friction at rest.</summary>
        public float StaticFriction { get; set; } = 0.5f;
    }
}

namespace DigitalRune.Physics.ForceEffects
{
    /// <summary>Base class of effects that change the velocity of bodies in flight.</summary>
    public abstract class ForceEffect
    {
        /// <summary>Changes the body's velocity for a step of the given length.</summary>
        internal abstract void Apply(RigidBody body, float deltaSeconds);
    }

    /// <summary>Constant downward acceleration of 9.81 m/s^2.</summary>
    public class Gravity : ForceEffect
    {
        private static readonly Vector3 Acceleration = new Vector3(0, -9.81f, 0);

        internal override void Apply(RigidBody body, float deltaSeconds)
        {
            body.Velocity += Acceleration * deltaSeconds;
        }
    }

    /// <summary>Linear damping that removes 10 % of the velocity per second.</summary>
    public class Damping : ForceEffect
    {
        private const float LinearDamping = 0.1f;

        internal override void Apply(RigidBody body, float deltaSeconds)
        {
            body.Velocity *= Math.Max(0, 1 - LinearDamping * deltaSeconds);
        }
    }
}
