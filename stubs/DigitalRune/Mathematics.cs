// Stand-in for DigitalRune Mathematics (Algebra and Statistics), written for this game: only the
// vector, rotation and random helpers the game calls. The maths itself is done with XNA types.
using System;
using Microsoft.Xna.Framework;

namespace DigitalRune.Mathematics.Algebra
{
    /// <summary>A 3D vector of single-precision floats.</summary>
    public struct Vector3F
    {
        /// <summary>The x component.</summary>
        public float X;

        /// <summary>The y component.</summary>
        public float Y;

        /// <summary>The z component.</summary>
        public float Z;

        /// <summary>The unit vector (0, 1, 0).</summary>
        public static readonly Vector3F UnitY = new Vector3F(0, 1, 0);

        /// <summary>Creates a vector from its components.</summary>
        public Vector3F(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>Converts to an XNA vector.</summary>
        public Vector3 ToXna()
        {
            return new Vector3(X, Y, Z);
        }

        /// <summary>Converts from an XNA vector.</summary>
        internal static Vector3F FromXna(Vector3 v)
        {
            return new Vector3F(v.X, v.Y, v.Z);
        }
    }

    /// <summary>A 3x3 rotation matrix, kept as the rotation part of an XNA matrix.</summary>
    public struct Matrix33F
    {
        /// <summary>The rotation as an XNA matrix (row vectors, no translation).</summary>
        internal readonly Matrix Rotation;

        /// <summary>The identity rotation.</summary>
        internal static readonly Matrix33F Identity = new Matrix33F(Matrix.Identity);

        private Matrix33F(Matrix rotation)
        {
            Rotation = rotation;
        }

        /// <summary>Creates a right-handed rotation about the x axis.</summary>
        public static Matrix33F CreateRotationX(float radians)
        {
            return new Matrix33F(Matrix.CreateRotationX(radians));
        }
    }
}

namespace DigitalRune.Mathematics.Statistics
{
    /// <summary>Shared random number source and helpers.</summary>
    public static class RandomHelper
    {
        /// <summary>The shared random number generator.</summary>
        public static Random Random { get; } = new Random();

        /// <summary>Returns a random float in [min, max).</summary>
        public static float NextFloat(this Random random, float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }
}
