/*
 * Models one shooting target as a static physics body and a drawn scene object that share one pose
 * each frame. The constructor builds the collision shape and picks a random sideways direction.
 * AñadeObjetoEscena then registers both parts with the scene and the simulation. Each Update
 * advances the fall or raise animation of the tilt angle, the automatic fall timer and the
 * back-and-forth sideways travel. It then writes the resulting pose to the rigid body and copies
 * it, scaled, to the scene object's world matrix.
 */
namespace PerfectShot
{
    using DigitalRune.Geometry;
    using DigitalRune.Geometry.Shapes;
    using DigitalRune.Mathematics.Algebra;
    using DigitalRune.Physics;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    using SynapseGaming.LightingSystem.Core;
    using SynapseGaming.LightingSystem.Rendering;

    public class EntityDiana
    {
        public SceneObject _objectDiana;
        /// <summary>
        /// Last pose of the rigid body converted to an XNA matrix, without the render scale.
        /// </summary>
        public Matrix _matrixDiana;
        /// <summary>
        /// Tilt in degrees about X, where 0 is upright and 87.8 is lying flat; the animations clamp
        /// to these two ends.
        /// </summary>
        public float _anguloDiana;
        public float _scaleDiana;
        private RigidBody _collisionDiana;
        public Vector3 _posicionDiana;
        public Vector3 _posicionInicial;
        public Vector3 _pivotDiana;
        public bool MovimientoOrizontalActivo;
        /// <summary>
        /// Sideways speed in units per second; its sign flips each time the target passes the 1.5
        /// limit on either side.
        /// </summary>
        private float velocidad;
        /// <summary>
        /// Sideways offset added to _posicionDiana.X; raising or knocking down the target does not
        /// reset it.
        /// </summary>
        public float movimientoX;
        public bool tumbaDiana;
        public bool estaSuelo;
        public bool levantaDiana;
        /// <summary>
        /// Standing time counted in automatic mode; it is reset to zero only when a raise finishes.
        /// </summary>
        private TimeSpan tiempo;

        public EntityDiana(Vector3 posi, Simulation simu, SceneInterface scene, Model model, string name)
        {
            _posicionDiana = posi;
            _posicionInicial = posi;
            _matrixDiana = Matrix.Identity;
            this._scaleDiana = 0.01f;
            tiempo = new TimeSpan(0, 0, 0);
            //Composite shape
            CompositeShape allTargetShape = new CompositeShape();
            float dimenciones = 1.00f;
            //Anclaje
            Shape ShapeAnclaje = new BoxShape(0.01f, 0.01f, 0.01f);
            // Offsets are relative to the body pose, whose origin sits at the foot of the post, so
            // a tilt rotates the whole target about its base.
            allTargetShape.Children.Add(new GeometricObject(ShapeAnclaje, new Pose(new Vector3F(0, 0, -0.15f))));
            //Diana
            Shape squareShape = new BoxShape(dimenciones, dimenciones, 0.005f);
            // The 1 by 1 face, centred at height 1.447, spans 0.947 to 1.947 and overlaps the top
            // of the post, which spans 0 to 1.7.
            allTargetShape.Children.Add(new GeometricObject(squareShape, new Pose(new Vector3F(0, 1.447f, -0.02f))));
            //Soporte
            Shape Soporte = new BoxShape(0.10f, 1.7f, 0.10f);
            allTargetShape.Children.Add(new GeometricObject(Soporte, new Pose(new Vector3F(0, 0.85f, -0.15f))));

            _collisionDiana = new RigidBody(allTargetShape)
            {
                Name = name,
                //Deshabilitado de momento los objetos reaccionan ante las fisicas
                MotionType = MotionType.Static,
                Pose = new Pose(new Vector3F(_posicionDiana.X, _posicionDiana.Y, _posicionDiana.Z)),
            };
            //Escena
            _objectDiana = new SceneObject(model, name);
            _anguloDiana = 0;

            // Next(50) yields 0 to 49, so 26 to 49 (24 values) start moving toward +X and 0 to 25
            // (26 values) toward -X.
            int valor = PerfectShotGame.randomNumer.Next(50);
            if (valor > 25)
            {
                velocidad = 0.5f;
            }
            else
            {
                velocidad = -0.5f;
            }
        }

        /// <summary>
        /// Call this once after construction, because until then the target is neither drawn nor
        /// part of the simulation.
        /// </summary>
        public void AñadeObjetoEscena(Simulation simu, SceneInterface scene)
        {
            scene.ObjectManager.Submit(_objectDiana);
            simu.RigidBodies.Add(_collisionDiana);
        }

        /// <summary>
        /// Drops the target flat at once without the animation and cancels a pending fall or raise;
        /// if the angle is already 87.8, nothing changes.
        /// </summary>
        public void TumbaLaDiana()
        {
            //Tumbar
            if (_anguloDiana < 87.8f)
            {
                _anguloDiana = 87.8f;
                tumbaDiana = false;
                levantaDiana = false;
                estaSuelo = true;
            }
        }

        public void Update(float elapsedTime, GameTime gametime, bool automatico)
        {
            //Tumbar
            if (tumbaDiana)
            {
                // At 200 degrees per second, a full fall from 0 takes about 0.44 s (87.8 / 200).
                _anguloDiana += 200.0f * elapsedTime;
                if (_anguloDiana > 87.8f)
                {
                    _anguloDiana = 87.8f;
                    tumbaDiana = false;
                    estaSuelo = true;
                }
            }
            //Levantar
            if (levantaDiana)
            {
                // A pending fall wins over the raise: the raise is dropped and the target is
                // marked as off the ground.
                if (tumbaDiana)
                {
                    this.levantaDiana = false;
                    this.estaSuelo = false;
                }
                else
                {
                    _anguloDiana -= 200.0f * elapsedTime;
                    if (_anguloDiana < 0)
                    {
                        _anguloDiana = 0;
                        levantaDiana = false;
                        estaSuelo = false;
                        // Restarting the timer gives automatic mode a fresh countdown after each
                        // raise.
                        tiempo = new TimeSpan(0, 0, 0);
                    }
                }
            }

            //modo no pausado y está automatico activado
            if (automatico && !estaSuelo && !tumbaDiana)
            {
                //sumamos tiempo
                tiempo += gametime.ElapsedGameTime;
                // Seconds is the whole-seconds component, so this fires once 4 full seconds have
                // built up, for example at 4.0 s.
                if (tiempo.Seconds > 3)
                {
                    tumbaDiana = true;
                    Fase1.dianaAutomatica = true;
                }
            }

            //Movimiento horizontal
            if (MovimientoOrizontalActivo)
            {
                movimientoX += velocidad * elapsedTime;
            }

            // Rotating by the negated angle tips the top of the target toward -Z as _anguloDiana
            // grows.
            DigitalRune.Geometry.Pose transformation = new DigitalRune.Geometry.Pose(
                         new DigitalRune.Mathematics.Algebra.Vector3F(_posicionDiana.X + movimientoX, this._posicionDiana.Y, this._posicionDiana.Z),
                         DigitalRune.Mathematics.Algebra.Matrix33F.CreateRotationX(MathHelper.ToRadians(-_anguloDiana)));

            if (MovimientoOrizontalActivo)
            {
                //Chocamos con el limite
                if (transformation.Position.X < _posicionInicial.X - 1.5f || transformation.Position.X > _posicionInicial.X + 1.5f)
                {
                    velocidad = -velocidad;
                }
            }
            //Actualizar rigidbody con la posicion
            _collisionDiana.Pose = transformation;

            //Convertir a XNA
            _matrixDiana = (_collisionDiana.Pose.ToXna());

            //Actualizar World
            _objectDiana.World = Matrix.CreateScale(_scaleDiana) * _matrixDiana;
        }

        //Retorna el centro de la caja envolvente escalada
        public Vector3 PivotTransformaBoundigBoxCenter()
        {
            // Both corners are scaled but not moved by the pose, so the centre is in the model's
            // local frame and does not depend on position or tilt.
            Vector3 _center = (Vector3.Transform(_objectDiana.ObjectBoundingBox.Min, Matrix.CreateScale(_scaleDiana)) +
                                      Vector3.Transform(_objectDiana.ObjectBoundingBox.Max, Matrix.CreateScale(_scaleDiana))) * 0.5f;
            return _center;
        }

        public Vector3 PivotTransformaBoundigBoxCenterDown()
        {
            Vector3 _center = PivotTransformaBoundigBoxCenter();
            Vector3 aux = Vector3.Transform(_objectDiana.ObjectBoundingBox.Min, Matrix.CreateScale(_scaleDiana));
            // Keeps the centre's X and Z and sets Y to 0.1 above the scaled bottom of the box.
            return new Vector3(_center.X, aux.Y + 0.1f, _center.Z);
        }
    }
}
