using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace Particles
{
    /// <summary>
    /// Sistema de particulas: cada particula es un cuadrado con textura orientado a la camara que
    /// se mueve, crece y se desvanece a lo largo de su vida segun los ajustes de la subclase.
    /// Particles are kept as four ParticleVertex corners each, in a ring buffer, and are drawn with
    /// a BasicEffect.
    /// </summary>
    public abstract class ParticleSystem : DrawableGameComponent
    {
        ParticleSettings settings = new ParticleSettings();
        ContentManager content;
        BasicEffect effect;

        ParticleVertex[] particles;
        VertexPositionColorTexture[] vertices;
        short[] indices;

        /// <summary>
        /// Ring buffer: particles from firstActive up to (not including) firstFree are alive.
        /// </summary>
        int firstActive;
        int firstFree;

        /// <summary>
        /// Seconds since the system started; each particle stores its birth time on this clock.
        /// </summary>
        float currentTime;

        Matrix view = Matrix.Identity;
        Matrix projection = Matrix.Identity;

        static Random random = new Random();

        protected ParticleSystem(Game game, ContentManager content)
            : base(game)
        {
            this.content = content;
        }

        public override void Initialize()
        {
            InitializeSettings(settings);

            particles = new ParticleVertex[settings.MaxParticles * 4];
            vertices = new VertexPositionColorTexture[settings.MaxParticles * 4];
            indices = new short[settings.MaxParticles * 6];
            for (int i = 0; i < settings.MaxParticles; i++)
            {
                particles[i * 4 + 0].Corner = new Short2(-1, -1);
                particles[i * 4 + 1].Corner = new Short2(1, -1);
                particles[i * 4 + 2].Corner = new Short2(1, 1);
                particles[i * 4 + 3].Corner = new Short2(-1, 1);

                indices[i * 6 + 0] = (short)(i * 4 + 0);
                indices[i * 6 + 1] = (short)(i * 4 + 2);
                indices[i * 6 + 2] = (short)(i * 4 + 1);
                indices[i * 6 + 3] = (short)(i * 4 + 0);
                indices[i * 6 + 4] = (short)(i * 4 + 3);
                indices[i * 6 + 5] = (short)(i * 4 + 2);
            }

            base.Initialize();
        }

        /// <summary>
        /// The subclass fills in its settings here, once, before the texture is loaded.
        /// </summary>
        protected abstract void InitializeSettings(ParticleSettings settings);

        protected override void LoadContent()
        {
            effect = new BasicEffect(GraphicsDevice);
            effect.TextureEnabled = true;
            effect.VertexColorEnabled = true;
            effect.Texture = content.Load<Texture2D>(settings.TextureName);
        }

        public override void Update(GameTime gameTime)
        {
            currentTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Retire the particles whose life is over; they are the oldest, at the front.
            while (firstActive != firstFree && currentTime - particles[firstActive * 4].Time >= settings.Duration.TotalSeconds)
            {
                firstActive = (firstActive + 1) % settings.MaxParticles;
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (firstActive == firstFree)
            {
                return;
            }

            Matrix camera = Matrix.Invert(view);
            float duration = (float)settings.Duration.TotalSeconds;

            int count = 0;
            for (int i = firstActive; i != firstFree; i = (i + 1) % settings.MaxParticles)
            {
                ParticleVertex particle = particles[i * 4];
                float age = currentTime - particle.Time;
                float normalizedAge = MathHelper.Clamp(age / duration, 0, 1);

                // The speed falls linearly from the starting speed to EndVelocity times it.
                float travel = duration * (normalizedAge + (settings.EndVelocity - 1) * normalizedAge * normalizedAge / 2);
                Vector3 center = particle.Position + particle.Velocity * travel + settings.Gravity * (age * age / 2);

                // Random holds four bytes of random values: colour, rotation, start and end size.
                Color randomValues = particle.Random;
                Color color = Color.Lerp(settings.MinColor, settings.MaxColor, randomValues.R / 255f) * (1 - normalizedAge);
                float rotation = MathHelper.Lerp(settings.MinRotateSpeed, settings.MaxRotateSpeed, randomValues.G / 255f) * age;
                float startSize = MathHelper.Lerp(settings.MinStartSize, settings.MaxStartSize, randomValues.B / 255f);
                float endSize = MathHelper.Lerp(settings.MinEndSize, settings.MaxEndSize, randomValues.A / 255f);
                float halfSize = MathHelper.Lerp(startSize, endSize, normalizedAge) / 2;

                // The quad faces the camera, turned about the view direction by its rotation.
                Vector3 right = (camera.Right * (float)Math.Cos(rotation) + camera.Up * (float)Math.Sin(rotation)) * halfSize;
                Vector3 up = (camera.Up * (float)Math.Cos(rotation) - camera.Right * (float)Math.Sin(rotation)) * halfSize;

                for (int corner = 0; corner < 4; corner++)
                {
                    Short2 cornerValue = particles[i * 4 + corner].Corner;
                    Vector2 c = cornerValue.ToVector2();
                    vertices[count * 4 + corner] = new VertexPositionColorTexture(
                        center + right * c.X + up * c.Y, color, new Vector2((c.X + 1) / 2, (1 - c.Y) / 2));
                }
                count++;
            }

            GraphicsDevice device = GraphicsDevice;
            device.BlendState = BlendState.AlphaBlend;
            device.DepthStencilState = DepthStencilState.DepthRead;
            device.RasterizerState = RasterizerState.CullNone;

            effect.World = Matrix.Identity;
            effect.View = view;
            effect.Projection = projection;
            effect.CurrentTechnique.Passes[0].Apply();
            device.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, vertices, 0, count * 4, indices, 0, count * 2);

            device.BlendState = BlendState.Opaque;
            device.DepthStencilState = DepthStencilState.Default;
            device.RasterizerState = RasterizerState.CullCounterClockwise;
        }

        /// <summary>
        /// Adds one particle at the position, moving at the velocity plus the settings' random
        /// horizontal and vertical speed. Nothing is added while the buffer is full.
        /// </summary>
        public void AddParticle(Vector3 position, Vector3 velocity)
        {
            int nextFree = (firstFree + 1) % settings.MaxParticles;
            if (nextFree == firstActive)
            {
                return;
            }

            float horizontalVelocity = MathHelper.Lerp(settings.MinHorizontalVelocity, settings.MaxHorizontalVelocity, (float)random.NextDouble());
            double horizontalAngle = random.NextDouble() * MathHelper.TwoPi;
            velocity.X += horizontalVelocity * (float)Math.Cos(horizontalAngle);
            velocity.Z += horizontalVelocity * (float)Math.Sin(horizontalAngle);
            velocity.Y += MathHelper.Lerp(settings.MinVerticalVelocity, settings.MaxVerticalVelocity, (float)random.NextDouble());

            Color randomValues = new Color((byte)random.Next(255), (byte)random.Next(255), (byte)random.Next(255), (byte)random.Next(255));

            for (int corner = 0; corner < 4; corner++)
            {
                particles[firstFree * 4 + corner].Position = position;
                particles[firstFree * 4 + corner].Velocity = velocity;
                particles[firstFree * 4 + corner].Random = randomValues;
                particles[firstFree * 4 + corner].Time = currentTime;
            }

            firstFree = nextFree;
        }

        /// <summary>
        /// The camera to draw the particles with; set it every frame before they are drawn.
        /// </summary>
        public void SetCamera(Matrix view, Matrix projection)
        {
            this.view = view;
            this.projection = projection;
        }
    }
}
