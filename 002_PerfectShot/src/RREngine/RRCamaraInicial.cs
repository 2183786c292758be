using System;
using Microsoft.Xna.Framework;

namespace RREngine.RREngineCamera
{
    /// <summary>
    /// Camara libre: posicion, giro (RotaX, RotaY) y movimiento (Avanza, Desplaza), con sus
    /// matrices de vista, proyeccion y mundo. Whoever drives the camera may also set view,
    /// projection and world directly; world is always the inverse of view.
    /// </summary>
    public class RRCamaraInicial
    {
        public Matrix view;
        public Matrix projection;
        public Matrix world;

        /// <summary>
        /// Vertical field of view in radians, used by Update to build the projection.
        /// </summary>
        public float Angle;
        public float AspectRatio;
        public float NearPlane = 1f;
        public float FarPlane = 20000f;

        float yaw;
        float pitch;

        public RRCamaraInicial(Vector3 posicion, Vector3 objetivo, float angle, float aspectRatio)
        {
            Posicion = posicion;
            Angle = angle;
            AspectRatio = aspectRatio;

            // yaw and pitch that look from the position at the target
            Vector3 direccion = Vector3.Normalize(objetivo - posicion);
            yaw = (float)Math.Atan2(-direccion.X, -direccion.Z);
            pitch = (float)Math.Asin(direccion.Y);

            Update();
        }

        public Vector3 Posicion { get; set; }

        /// <summary>
        /// Turns left or right; positive turns left.
        /// </summary>
        public void RotaX(float angulo)
        {
            yaw += angulo;
        }

        /// <summary>
        /// Looks up or down, up to straight up or down.
        /// </summary>
        public void RotaY(float angulo)
        {
            pitch = MathHelper.Clamp(pitch + angulo, -MathHelper.PiOver2, MathHelper.PiOver2);
        }

        /// <summary>
        /// Moves along the direction the camera looks.
        /// </summary>
        public void Avanza(float distancia)
        {
            Posicion += Orientacion.Forward * distancia;
        }

        /// <summary>
        /// Moves sideways; positive moves right.
        /// </summary>
        public void Desplaza(float distancia)
        {
            Posicion += Orientacion.Right * distancia;
        }

        /// <summary>
        /// Rebuilds the matrices from the position, the angles and the projection values.
        /// </summary>
        public void Update()
        {
            world = Orientacion * Matrix.CreateTranslation(Posicion);
            view = Matrix.Invert(world);
            projection = Matrix.CreatePerspectiveFieldOfView(Angle, AspectRatio, NearPlane, FarPlane);
        }

        /// <summary>
        /// Row i of world: 0 right, 1 up, 2 backward, 3 the camera's position.
        /// </summary>
        public Vector3 GetWorldVector(int i)
        {
            switch (i)
            {
                case 0:
                    return world.Right;
                case 1:
                    return world.Up;
                case 2:
                    return world.Backward;
                default:
                    return world.Translation;
            }
        }

        Matrix Orientacion
        {
            get { return Matrix.CreateRotationX(pitch) * Matrix.CreateRotationY(yaw); }
        }
    }
}
