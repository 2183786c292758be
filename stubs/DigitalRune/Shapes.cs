// Stand-in for DigitalRune Geometry.Shapes, written for this game: the shapes the game builds, each
// able to intersect a ray given in its own local frame.
using System;
using System.Collections.Generic;
using DigitalRune.Mathematics.Algebra;
using Microsoft.Xna.Framework;

namespace DigitalRune.Geometry.Shapes
{
    /// <summary>Base class of all shapes.</summary>
    public abstract class Shape
    {
        /// <summary>
        /// Intersects a ray (unit direction, local frame) with the shape. Returns the distance along
        /// the ray to the first hit and the local surface normal there. Rays that start inside a
        /// solid do not hit it.
        /// </summary>
        internal virtual bool RayCast(Vector3 origin, Vector3 direction, float maxDistance,
            out float distance, out Vector3 normal)
        {
            distance = 0;
            normal = Vector3.Zero;
            return false;
        }

        /// <summary>Volume in cubic metres, or 0 when the shape has none worth using for mass.</summary>
        internal virtual float Volume
        {
            get { return 0; }
        }

        /// <summary>Largest value of dot(point, direction) over the shape's points (local unit direction).</summary>
        internal virtual float MaxExtent(Vector3 direction)
        {
            return 0;
        }
    }

    /// <summary>A box centred on the origin.</summary>
    public class BoxShape : Shape
    {
        private readonly Vector3 halfExtents;

        /// <summary>Creates a box from its full side lengths.</summary>
        public BoxShape(float widthX, float widthY, float widthZ)
        {
            halfExtents = new Vector3(widthX, widthY, widthZ) * 0.5f;
        }

        /// <summary>Creates a box from its full side lengths.</summary>
        public BoxShape(Vector3F extents)
            : this(extents.X, extents.Y, extents.Z)
        {
        }

        internal override float Volume
        {
            get { return 8 * halfExtents.X * halfExtents.Y * halfExtents.Z; }
        }

        internal override float MaxExtent(Vector3 direction)
        {
            return Math.Abs(direction.X) * halfExtents.X + Math.Abs(direction.Y) * halfExtents.Y
                + Math.Abs(direction.Z) * halfExtents.Z;
        }

        internal override bool RayCast(Vector3 origin, Vector3 direction, float maxDistance,
            out float distance, out Vector3 normal)
        {
            // Slab test: the ray is inside the box between the latest entry and the earliest exit.
            float[] o = { origin.X, origin.Y, origin.Z };
            float[] d = { direction.X, direction.Y, direction.Z };
            float[] h = { halfExtents.X, halfExtents.Y, halfExtents.Z };
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            int nearAxis = 0;
            distance = 0;
            normal = Vector3.Zero;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (Math.Abs(o[i]) > h[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i];
                float t2 = (h[i] - o[i]) / d[i];
                if (t1 > t2)
                {
                    (t1, t2) = (t2, t1);
                }
                if (t1 > near)
                {
                    near = t1;
                    nearAxis = i;
                }
                far = Math.Min(far, t2);
                if (near > far)
                {
                    return false;
                }
            }
            if (near < 0 || near > maxDistance)
            {
                return false;
            }
            float[] n = new float[3];
            n[nearAxis] = d[nearAxis] > 0 ? -1 : 1;
            normal = new Vector3(n[0], n[1], n[2]);
            distance = near;
            return true;
        }
    }

    /// <summary>A finite cylinder along the local y axis, centred on the origin.</summary>
    public class CylinderShape : Shape
    {
        private readonly float radius;
        private readonly float halfHeight;

        /// <summary>Creates a cylinder from its radius and full height.</summary>
        public CylinderShape(float radius, float height)
        {
            this.radius = radius;
            halfHeight = height * 0.5f;
        }

        internal override float Volume
        {
            get { return MathHelper.Pi * radius * radius * 2 * halfHeight; }
        }

        internal override float MaxExtent(Vector3 direction)
        {
            float sideways = (float)Math.Sqrt(direction.X * direction.X + direction.Z * direction.Z);
            return Math.Abs(direction.Y) * halfHeight + radius * sideways;
        }

        internal override bool RayCast(Vector3 origin, Vector3 direction, float maxDistance,
            out float distance, out Vector3 normal)
        {
            distance = float.PositiveInfinity;
            normal = Vector3.Zero;

            // Side: start from the point of the ray closest to the axis (in XZ) and step back to
            // where the ray enters the radius; this keeps float precision for far origins.
            float a = direction.X * direction.X + direction.Z * direction.Z;
            if (a > 1e-12f)
            {
                float closest = -(origin.X * direction.X + origin.Z * direction.Z) / a;
                Vector3 q = origin + direction * closest;
                float squaredGap = radius * radius - (q.X * q.X + q.Z * q.Z);
                if (squaredGap >= 0)
                {
                    float back = (float)Math.Sqrt(squaredGap / a);
                    float t = closest - back;
                    Vector3 p = q - direction * back;
                    if (t >= 0 && Math.Abs(p.Y) <= halfHeight)
                    {
                        distance = t;
                        normal = Vector3.Normalize(new Vector3(p.X, 0, p.Z));
                    }
                }
            }

            // Caps: only the cap the ray enters through (top when going down, bottom when going up).
            if (Math.Abs(direction.Y) > 1e-12f)
            {
                float capY = direction.Y < 0 ? halfHeight : -halfHeight;
                float t = (capY - origin.Y) / direction.Y;
                Vector3 p = origin + direction * t;
                if (t >= 0 && t < distance && p.X * p.X + p.Z * p.Z <= radius * radius)
                {
                    distance = t;
                    normal = new Vector3(0, Math.Sign(capY), 0);
                }
            }
            return distance <= maxDistance;
        }
    }

    /// <summary>An infinite plane: the points p with dot(normal, p) = distanceFromOrigin.</summary>
    public class PlaneShape : Shape
    {
        /// <summary>Creates a plane from its normal and its distance from the origin.</summary>
        public PlaneShape(Vector3F normal, float distanceFromOrigin)
        {
            Normal = Vector3.Normalize(normal.ToXna());
            DistanceFromOrigin = distanceFromOrigin;
        }

        /// <summary>The unit normal.</summary>
        internal Vector3 Normal { get; }

        /// <summary>The distance from the origin along the normal.</summary>
        internal float DistanceFromOrigin { get; }

        internal override bool RayCast(Vector3 origin, Vector3 direction, float maxDistance,
            out float distance, out Vector3 normal)
        {
            // Both sides are solid to rays; the normal returned faces the ray.
            float along = Vector3.Dot(Normal, direction);
            distance = 0;
            normal = along > 0 ? -Normal : Normal;
            if (Math.Abs(along) < 1e-12f)
            {
                return false;
            }
            distance = (DistanceFromOrigin - Vector3.Dot(Normal, origin)) / along;
            return distance >= 0 && distance <= maxDistance;
        }
    }

    /// <summary>A shape made of child shapes, each placed with a pose relative to this shape.</summary>
    public class CompositeShape : Shape
    {
        /// <summary>The children.</summary>
        public List<IGeometricObject> Children { get; } = new List<IGeometricObject>();

        internal override bool RayCast(Vector3 origin, Vector3 direction, float maxDistance,
            out float distance, out Vector3 normal)
        {
            // Nearest hit over all children, each tested in its own frame.
            distance = float.PositiveInfinity;
            normal = Vector3.Zero;
            foreach (IGeometricObject child in Children)
            {
                Pose pose = child.Pose;
                if (child.Shape.RayCast(pose.ToLocalPosition(origin), pose.ToLocalDirection(direction),
                    maxDistance, out float t, out Vector3 n) && t < distance)
                {
                    distance = t;
                    normal = pose.ToWorldDirection(n);
                }
            }
            return distance <= maxDistance;
        }
    }

    /// <summary>A triangle list mesh.</summary>
    public class TriangleMeshShape : Shape
    {
        private readonly Vector3[] vertices;
        private readonly int[] indices;

        /// <summary>Creates a mesh from vertex positions and triangle-list indices.</summary>
        public TriangleMeshShape(Vector3F[] vertices, int[] indices)
        {
            this.vertices = Array.ConvertAll(vertices, v => v.ToXna());
            this.indices = indices;
        }

        internal override bool RayCast(Vector3 origin, Vector3 direction, float maxDistance,
            out float distance, out Vector3 normal)
        {
            // Moller-Trumbore on every triangle, both faces; the normal returned faces the ray.
            distance = float.PositiveInfinity;
            normal = Vector3.Zero;
            for (int i = 0; i + 2 < indices.Length; i += 3)
            {
                Vector3 a = vertices[indices[i]];
                Vector3 edge1 = vertices[indices[i + 1]] - a;
                Vector3 edge2 = vertices[indices[i + 2]] - a;
                Vector3 p = Vector3.Cross(direction, edge2);
                float determinant = Vector3.Dot(edge1, p);
                if (Math.Abs(determinant) < 1e-12f)
                {
                    continue;
                }
                float inverse = 1 / determinant;
                Vector3 s = origin - a;
                float u = Vector3.Dot(s, p) * inverse;
                if (u < 0 || u > 1)
                {
                    continue;
                }
                Vector3 q = Vector3.Cross(s, edge1);
                float v = Vector3.Dot(direction, q) * inverse;
                if (v < 0 || u + v > 1)
                {
                    continue;
                }
                float t = Vector3.Dot(edge2, q) * inverse;
                if (t >= 0 && t < distance)
                {
                    distance = t;
                    normal = Vector3.Normalize(Vector3.Cross(edge1, edge2));
                }
            }
            if (Vector3.Dot(normal, direction) > 0)
            {
                normal = -normal;
            }
            return distance <= maxDistance;
        }
    }

    /// <summary>A ray segment used for picking; it is not hit by other rays.</summary>
    public class RayShape : Shape
    {
        /// <summary>Creates a ray from its origin, direction and length.</summary>
        public RayShape(Vector3F origin, Vector3F direction, float length)
        {
            Origin = origin.ToXna();
            Direction = Vector3.Normalize(direction.ToXna());
            Length = length;
        }

        /// <summary>Whether only the nearest hit is reported.</summary>
        public bool StopsAtFirstHit { get; set; }

        /// <summary>The start point in local coordinates.</summary>
        internal Vector3 Origin { get; }

        /// <summary>The unit direction in local coordinates.</summary>
        internal Vector3 Direction { get; }

        /// <summary>The length.</summary>
        internal float Length { get; }
    }
}
