#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Core;
using DigitalRune.Physics;
using DigitalRune.Geometry;
using DigitalRune.Geometry.Shapes;
using DigitalRune.Mathematics.Algebra;
using Vector3 = Microsoft.Xna.Framework.Vector3;
using DigitalRune.Physics.Materials;
#endregion

namespace PerfectShot
{
    #region EntityPose
    /// <summary>
    /// clase para generar en el juego el muñeco disparo
    /// </summary>
    public class EntityPose
    {
        #region variables
        /// <summary>
        /// Figure number, given at construction and exposed through GetNumeroFigura.
        /// </summary>
        public int _numeroFigura;
        public int GetNumeroFigura { get { return this._numeroFigura; } }

        RigidBody _pose1RigiBody;
        public SceneObject _pose1Object;
        Matrix _matrixPose1;

        Vector3 PosicionInicio;
        public bool tumbaMuñeco;
        public bool levantaMuñeco;
        public bool estaSuelo;
        public bool estaLevantado;
        public float angulo;

        /// <summary>
        /// The figure falls once elapsed Seconds exceeds 5, so it stays up for at least 6 seconds.
        /// </summary>
        int tiempoMaximo = 5;
        TimeSpan tiempo = new TimeSpan(0, 0, 0);

        #endregion

        #region constructor
        public EntityPose(int numero, Vector3 posi, Simulation simu, SceneInterface scene,
                        Model model, Model modelColision, string name)
        {
            this._numeroFigura = numero;
            this.PosicionInicio = posi;
            // 87.8 degrees is the lying-down angle; figures start down with no movement in
            // progress.
            angulo = 87.8f;
            estaSuelo = true;
            tumbaMuñeco = false;
            levantaMuñeco = false;
            estaLevantado = false;

            var triangleShape = (TriangleMeshShape)modelColision.Tag;
            // Static triangle-mesh body; the pose is set directly each Update instead of being
            // driven by physics.
            this._pose1RigiBody = new RigidBody(triangleShape, new MassFrame(), null)
            {
                Name = name,        //el mismo
                Pose = new Pose(new Vector3F(posi.X, posi.Y, posi.Z)),
                MotionType = MotionType.Static,
            };
            this._pose1RigiBody.Sleep();

            this._pose1Object = new SceneObject(model, name);
            this._matrixPose1 = Matrix.CreateTranslation(posi);
            this._pose1Object.World = _matrixPose1;
            this._pose1Object.Visibility = ObjectVisibility.Rendered;
        }
        #endregion

        #region anyadir en escena el muñeco
        public void AñadeObjetoEscena(Simulation simu, SceneInterface scene)
        {
            simu.RigidBodies.Add(_pose1RigiBody);
            scene.ObjectManager.Submit(this._pose1Object);
        }
        #endregion

        #region Update
        /// <summary>
        /// Order matters: falling, then rising, then the standing timer, so a figure that finishes
        /// rising in this frame begins counting at once.
        /// </summary>
        public void Update(float elapsedTime, GameTime gamTime, SceneInterface scene)
        {
            //cuando el muñeco es tumbado, rota la base de este a 200 grados por segundo
            if (this.tumbaMuñeco)
            {
                // At 200 degrees per second a full fall from 0 to 87.8 takes about 0.44 s.
                angulo += 200f * elapsedTime;
                //cuando el angulo es mas de 87.8 grados, el muñeco está tumbado
                if (angulo > 87.8f)
                {
                    angulo = 87.8f;
                    this.tumbaMuñeco = false;
                    this.estaSuelo = true;
                    this._pose1Object.Visibility = ObjectVisibility.Rendered;//cuando esta tumbado para la animacion de los muñecos
                }
            }
            //si el muñeco es levantado, rota la base hacia 0 grados
            if (this.levantaMuñeco)
            {
                //el muñeco antes de levantarse se hace visible
                this._pose1Object.Visibility = ObjectVisibility.RenderedAndCastShadows;//cuando se levanta para la animacion de los muñecos
                                                                            //rota la base -200 grados por segundo
                angulo -= 200f * elapsedTime;
                //cuando el angulo es 0 o menos está levantado, y el muñeco está en pie
                if (angulo < 0)
                {
                    angulo = 0;
                    this.levantaMuñeco = false;
                    this.estaSuelo = false;
                    this.estaLevantado = true;
                    // Restarts the standing timer each time the figure comes fully up.
                    tiempo = new TimeSpan(0, 0, 0);
                }
            }
            //si el muñeco esta levantado, empieza a contar los segundos para tumbarlo
            if (this.estaLevantado)
            {
                //si la cuenta es superior a 5 segundos, se tumba el muñeco
                tiempo += gamTime.ElapsedGameTime;
                // TimeSpan.Seconds is only the whole-seconds part (0 to 59), not the total time.
                if (tiempo.Seconds > this.tiempoMaximo)
                {
                    this.estaLevantado = false;
                    this.tumbaMuñeco = true;
                }
            }

            //establece la posicion del muñeco con su angulo de rotacion
            Pose posicion = new Pose(new Vector3F(this.PosicionInicio.X, this.PosicionInicio.Y,
                this.PosicionInicio.Z), Matrix33F.CreateRotationX(MathHelper.ToRadians(-angulo)));
            // The rotation is about X around PosicionInicio, so the model's origin acts as the
            // hinge.
            this._pose1RigiBody.Pose = posicion;

            //actualizamnos la posicion de la base del muñeco
            this._matrixPose1 = this._pose1RigiBody.Pose.ToXna();
            this._pose1Object.World = this._matrixPose1;

        }

        /// <summary>
        /// Only moves the pivot and clears estaSuelo; the rise must still be started with
        /// levantaMuñeco.
        /// </summary>
        public void NuevaPosicion(Vector3 posi)
        {
            estaSuelo = false;
            this.PosicionInicio = posi;
        }
        #endregion
    }
    #endregion
}
