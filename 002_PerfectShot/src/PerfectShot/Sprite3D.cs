/*
 * Draws a textured quad as two triangles in 3D space through an AlphaTestEffect that the caller
 * supplies, optionally mirrored left to right. The parameterless constructor keeps a fixed 100 by
 * 200 quad with clamped, point-filtered sampling. The sized constructor rebuilds both vertex
 * arrays as a square and uses wrapped, anisotropic sampling. renderSprite sets the blend state,
 * matrices, sampler and texture, draws, and then resets blend, rasterizer and depth state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PerfectShot
{
    public class Sprite3D
    {
        private BasicEffect QuadEffect;

        private SamplerState sampleState = new SamplerState();

        /// <summary>
        /// Two triangles: (top-left, top-right, bottom-left) and (top-right, bottom-right,
        /// bottom-left). x spans -50 to 50 and y spans -100 to 100, so the quad is centred on the
        /// origin, and texture coordinate (0,0) sits at the top-left.
        /// </summary>
        private VertexPositionColorTexture[] verticesQuad = new VertexPositionColorTexture[] {
            new VertexPositionColorTexture(new Vector3(-50, 100, 0),Color.White,new Vector2(0, 0)),
            new VertexPositionColorTexture(new Vector3(50, 100, 0),Color.White,new Vector2(1, 0)),
            new VertexPositionColorTexture(new Vector3(-50, -100, 0),Color.White,new Vector2(0, 1)),
            new VertexPositionColorTexture(new Vector3(50, 100, 0),Color.White,new Vector2(1, 0)),
            new VertexPositionColorTexture(new Vector3(50, -100, 0),Color.White,new Vector2(1, 1)),
            new VertexPositionColorTexture(new Vector3(-50, -100, 0),Color.White,new Vector2(0, 1))
        };

        /// <summary>
        /// Same positions and order as verticesQuad, but U is swapped (0 and 1), so the texture
        /// appears mirrored horizontally while V is unchanged.
        /// </summary>
        private VertexPositionColorTexture[] verticesQuad2 = new VertexPositionColorTexture[] {
            new VertexPositionColorTexture(new Vector3(-50, 100, 0),Color.White,new Vector2(1, 0)),
            new VertexPositionColorTexture(new Vector3(50, 100, 0),Color.White,new Vector2(0, 0)),
            new VertexPositionColorTexture(new Vector3(-50, -100, 0),Color.White,new Vector2(1, 1)),
            new VertexPositionColorTexture(new Vector3(50, 100, 0),Color.White,new Vector2(0, 0)),
            new VertexPositionColorTexture(new Vector3(50, -100, 0),Color.White,new Vector2(0, 1)),
            new VertexPositionColorTexture(new Vector3(-50, -100, 0),Color.White,new Vector2(1, 1))
        };

        public Sprite3D()
        {
            sampleState.AddressU = TextureAddressMode.Clamp;
            sampleState.AddressV = TextureAddressMode.Clamp;
            sampleState.Filter = TextureFilter.Point;
        }

        /// <summary>
        /// tamaño is half the side length: tamaño 10 puts the corners at plus or minus 10, giving a
        /// 20 by 20 square.
        /// </summary>
        public Sprite3D(float tamaño)
        {
            sampleState.AddressU = TextureAddressMode.Wrap;
            sampleState.AddressV = TextureAddressMode.Wrap;
            sampleState.Filter = TextureFilter.Anisotropic;

            // The vertices are rewritten in the same order as the field initialisers, which keeps
            // the triangle winding unchanged.
            verticesQuad[0] = new VertexPositionColorTexture(new Vector3(-tamaño, tamaño, 0), Color.White, new Vector2(0, 0));
            verticesQuad[1] = new VertexPositionColorTexture(new Vector3(tamaño, tamaño, 0), Color.White, new Vector2(1, 0));
            verticesQuad[2] = new VertexPositionColorTexture(new Vector3(-tamaño, -tamaño, 0), Color.White, new Vector2(0, 1));
            verticesQuad[3] = new VertexPositionColorTexture(new Vector3(tamaño, tamaño, 0), Color.White, new Vector2(1, 0));
            verticesQuad[4] = new VertexPositionColorTexture(new Vector3(tamaño, -tamaño, 0), Color.White, new Vector2(1, 1));
            verticesQuad[5] = new VertexPositionColorTexture(new Vector3(-tamaño, -tamaño, 0), Color.White, new Vector2(0, 1));

            // The mirrored array gets the same new positions, so flipping only swaps U and never
            // changes the size.
            verticesQuad2[0] = new VertexPositionColorTexture(new Vector3(-tamaño, tamaño, 0), Color.White, new Vector2(1, 0));
            verticesQuad2[1] = new VertexPositionColorTexture(new Vector3(tamaño, tamaño, 0), Color.White, new Vector2(0, 0));
            verticesQuad2[2] = new VertexPositionColorTexture(new Vector3(-tamaño, -tamaño, 0), Color.White, new Vector2(1, 1));
            verticesQuad2[3] = new VertexPositionColorTexture(new Vector3(tamaño, tamaño, 0), Color.White, new Vector2(0, 0));
            verticesQuad2[4] = new VertexPositionColorTexture(new Vector3(tamaño, -tamaño, 0), Color.White, new Vector2(0, 1));
            verticesQuad2[5] = new VertexPositionColorTexture(new Vector3(-tamaño, -tamaño, 0), Color.White, new Vector2(1, 1));
        }

        public void Load(GraphicsDevice graphics, ContentManager content)
        {
            QuadEffect = new BasicEffect(graphics);
            QuadEffect.TextureEnabled = true;

        }

        public void renderSprite(GraphicsDevice device, GameTime gametime, Matrix World, AlphaTestEffect effect, Texture2D tex, bool flip, Matrix projection, Matrix view)
        {
            // Alpha blending is turned on before drawing, so transparent texels show what lies
            // behind the quad.
            device.BlendState = BlendState.AlphaBlend;

            effect.World = World;
            effect.Projection = projection;
            effect.View = view;

            // The sampler goes into slot 0, the slot the effect's texture is sampled from.
            effect.GraphicsDevice.SamplerStates[0] = sampleState;
            effect.Texture = tex;

            // Apply sends the matrices and texture set above to the device, so it has to come
            // after those assignments.
            effect.CurrentTechnique.Passes[0].Apply();
            // Six vertices in a TriangleList give a primitive count of 2.
            if (flip)
                device.DrawUserPrimitives<VertexPositionColorTexture>(PrimitiveType.TriangleList, verticesQuad2, 0, 2);
            else
                device.DrawUserPrimitives<VertexPositionColorTexture>(PrimitiveType.TriangleList, verticesQuad, 0, 2);

            // Forces opaque blending, counter-clockwise culling and default depth afterwards,
            // whatever the states were before the call, so later draws do not inherit the alpha
            // blending.
            device.BlendState = BlendState.Opaque;
            device.RasterizerState = RasterizerState.CullCounterClockwise;
            device.DepthStencilState = DepthStencilState.Default;

        }
    }
}
