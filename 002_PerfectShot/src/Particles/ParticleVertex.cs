namespace Particles
{
    #region Usings
    using System.Runtime.InteropServices;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Graphics.PackedVector;
    #endregion
    /// <summary>
    /// Describe los vertices de una partícula que se la ha aplicado
    /// efectos de humo y fuego cuando es disparada.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct ParticleVertex
    {
        /// <summary>
        /// The field order and sizes must match the offsets declared below: 4, 12, 12, 4 and 4
        /// bytes.
        /// </summary>
        public Short2 Corner;
        public Vector3 Position;
        public Vector3 Velocity;

        /// <summary>
        /// Four random bytes per particle are read by the shader as a colour.
        /// </summary>
        public Color Random;
        public float Time;

        /// <summary>
        /// 4 + 28 + 4 = 36 bytes. This must equal the stride implied by the declaration, which ends
        /// at 32 + 4.
        /// </summary>
        public const int SizeInBytes = 2 * sizeof(short) + 7 * sizeof(float) + 4 * sizeof(byte);

        // Describe the layout of this vertex structure.
        public static readonly VertexDeclaration VertexDeclaration = new VertexDeclaration
        (
            new VertexElement(0, VertexElementFormat.Short2, VertexElementUsage.Position, 0),
            new VertexElement(4, VertexElementFormat.Vector3, VertexElementUsage.Position, 1),
            new VertexElement(16, VertexElementFormat.Vector3, VertexElementUsage.Normal, 0),
            new VertexElement(28, VertexElementFormat.Color, VertexElementUsage.Color, 0),
            new VertexElement(32, VertexElementFormat.Single, VertexElementUsage.TextureCoordinate, 0)
        );
    }
}
