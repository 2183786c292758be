// Stand-in for DigitalRune Geometry (Pose and geometric objects), written for this game.
using DigitalRune.Geometry.Shapes;
using DigitalRune.Mathematics.Algebra;
using Microsoft.Xna.Framework;

namespace DigitalRune.Geometry
{
    /// <summary>A position and an orientation: local points are rotated, then translated.</summary>
    public struct Pose
    {
        /// <summary>The position (translation).</summary>
        public Vector3F Position;

        /// <summary>The orientation (rotation).</summary>
        public Matrix33F Orientation;

        /// <summary>No translation and no rotation.</summary>
        public static readonly Pose Identity = new Pose(new Vector3F(0, 0, 0));

        /// <summary>Creates a pose with the given position and no rotation.</summary>
        public Pose(Vector3F position)
            : this(position, Matrix33F.Identity)
        {
        }

        /// <summary>Creates a pose with the given position and orientation.</summary>
        public Pose(Vector3F position, Matrix33F orientation)
        {
            Position = position;
            Orientation = orientation;
        }

        /// <summary>Returns the XNA world matrix: rotation, then translation.</summary>
        public Matrix ToXna()
        {
            return Orientation.Rotation * Matrix.CreateTranslation(Position.ToXna());
        }

        /// <summary>Transforms a local point to the parent frame.</summary>
        internal Vector3 ToWorldPosition(Vector3 local)
        {
            return Vector3.Transform(local, Orientation.Rotation) + Position.ToXna();
        }

        /// <summary>Rotates a local direction to the parent frame.</summary>
        internal Vector3 ToWorldDirection(Vector3 local)
        {
            return Vector3.TransformNormal(local, Orientation.Rotation);
        }

        /// <summary>Transforms a point of the parent frame to the local frame.</summary>
        internal Vector3 ToLocalPosition(Vector3 world)
        {
            return ToLocalDirection(world - Position.ToXna());
        }

        /// <summary>Rotates a direction of the parent frame to the local frame.</summary>
        internal Vector3 ToLocalDirection(Vector3 world)
        {
            return Vector3.TransformNormal(world, Matrix.Transpose(Orientation.Rotation));
        }
    }

    /// <summary>Something with a shape placed at a pose.</summary>
    public interface IGeometricObject
    {
        /// <summary>The shape in local coordinates.</summary>
        Shape Shape { get; }

        /// <summary>The pose of the shape.</summary>
        Pose Pose { get; }
    }

    /// <summary>A fixed shape at a fixed pose.</summary>
    public class GeometricObject : IGeometricObject
    {
        /// <summary>Creates a geometric object.</summary>
        public GeometricObject(Shape shape, Pose pose)
        {
            Shape = shape;
            Pose = pose;
        }

        /// <inheritdoc/>
        public Shape Shape { get; }

        /// <inheritdoc/>
        public Pose Pose { get; }
    }
}
