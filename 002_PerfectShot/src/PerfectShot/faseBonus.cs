/*
 * Sets up and runs the can-shooting bonus stage: three static boxes with four dynamic cylinder
 * cans on each, plus a ground plane. The faseBonus constructor builds all the entities at Z = 5,
 * and Nuevafase rebuilds them shifted back along Z. Either way, AñadeObjetosEscena must then be
 * called before anything is simulated or drawn. Each frame, update copies every can's physics pose
 * onto its render object. SumaImpactoLata takes the name of a hit body and reports each can at
 * most once until resetEstadoLatas clears the flags. When the public latasTumbadas reaches 12,
 * update switches _estadosBono to inactive.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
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
    class faseBonus
    {
        #region variables
        /// <summary>
        /// Render mesh shared by all twelve cans; each EntityLata gets its own SceneObject built
        /// from it.
        /// </summary>
        Model _lataModel;
        Model _lataColision;
        Model _CajaModel;
        EntityCaja _caja;
        EntityCaja _caja2;
        EntityCaja _caja3;
        EntityLata _lata1;
        EntityLata _lata2;
        EntityLata _lata3;
        EntityLata _lata4;
        EntityLata _lata5;
        EntityLata _lata6;
        EntityLata _lata7;
        EntityLata _lata8;
        EntityLata _lata9;
        EntityLata _lata10;
        EntityLata _lata11;
        EntityLata _lata12;
        /// <summary>
        /// Only update writes this here, setting it to inactivo once twelve cans are counted.
        /// </summary>
        public EstadoBonos _estadosBono;
        public int latasTumbadas;
        /// <summary>
        /// Depth offset applied by Nuevafase. It starts at -10 so the first call raises it to 0,
        /// which places the stage at the same Z = 5 the constructor uses.
        /// </summary>
        int z = -10;
        #endregion

        #region constructor

        /// <summary>
        /// Loads the models and builds all entities, but adds nothing to the scene or the
        /// simulation; AñadeObjetosEscena does that.
        /// </summary>
        public faseBonus(ContentManager Content, SceneInterface sceneInterface, Simulation simu)
        {
            _lataModel = Content.Load<Model>("Scenes/Models/lata");
            _lataColision = Content.Load<Model>("Scenes/Models/latacolision");
            _CajaModel = Content.Load<Model>("Scenes/Models/caja");

            // The box base sits at Y = -1.05, the same height as the ground plane added in
            // AñadeObjetosEscena, so its top is at -0.05. Its four cans are spaced 0.2 apart in X
            // around the box centre (-0.3, -0.1, 0.1, 0.3).
            _caja = new EntityCaja(new Vector3(0, -1.05f, 5), sceneInterface, _CajaModel);
            // The last argument becomes the can body's name ("1" to "12"), which is the key
            // SumaImpactoLata switches on.
            _lata1 = new EntityLata(new Vector3(-0.3f, -0.04f, 5), sceneInterface, _lataModel, _lataColision, 1);
            _lata2 = new EntityLata(new Vector3(-0.1f, -0.04f, 5), sceneInterface, _lataModel, _lataColision, 2);
            _lata3 = new EntityLata(new Vector3(0.1f, -0.04f, 5), sceneInterface, _lataModel, _lataColision, 3);
            _lata4 = new EntityLata(new Vector3(0.3f, -0.04f, 5), sceneInterface, _lataModel, _lataColision, 4);

            _caja2 = new EntityCaja(new Vector3(-2f, -1.05f, 5), sceneInterface, _CajaModel);
            _lata5 = new EntityLata(new Vector3(-2.3f, -0.04f, 5), sceneInterface, _lataModel, _lataColision, 5);
            _lata6 = new EntityLata(new Vector3(-2.1f, -0.04f, 5), sceneInterface, _lataModel, _lataColision, 6);
            _lata7 = new EntityLata(new Vector3(-1.9f, -0.04f, 5), sceneInterface, _lataModel, _lataColision, 7);
            _lata8 = new EntityLata(new Vector3(-1.7f, -0.04f, 5), sceneInterface, _lataModel, _lataColision, 8);

            _caja3 = new EntityCaja(new Vector3(2, -1.05f, 5), sceneInterface, _CajaModel);
            _lata9 = new EntityLata(new Vector3(2.3f, -0.04f, 5), sceneInterface, _lataModel, _lataColision, 9);
            _lata10 = new EntityLata(new Vector3(2.1f, -0.04f, 5), sceneInterface, _lataModel, _lataColision, 10);
            _lata11 = new EntityLata(new Vector3(1.9f, -0.04f, 5), sceneInterface, _lataModel, _lataColision, 11);
            _lata12 = new EntityLata(new Vector3(1.7f, -0.04f, 5), sceneInterface, _lataModel, _lataColision, 12);

        }
        #endregion
        #region primera fase bonus
        /// <summary>
        /// Replaces all fifteen entity references with new ones at Z = 5 - z. It does not add them
        /// to the scene or the simulation, so AñadeObjetosEscena has to be called after it.
        /// </summary>
        public void Nuevafase(SceneInterface sceneInterface)
        {
            // z cycles 0, 10, 20, 30 and then wraps: 30 + 10 = 40 > 30 resets it to 0. The stage Z
            // therefore runs 5, -5, -15, -25, then 5 again.
            z += 10;
            if (z > 30)
            {
                z = 0;
            }

            _caja = new EntityCaja(new Vector3(0, -1.05f, 5 - z), sceneInterface, _CajaModel);
            _lata1 = new EntityLata(new Vector3(-0.3f, -0.04f, 5 - z), sceneInterface, _lataModel, _lataColision, 1);
            _lata2 = new EntityLata(new Vector3(-0.1f, -0.04f, 5 - z), sceneInterface, _lataModel, _lataColision, 2);
            _lata3 = new EntityLata(new Vector3(0.1f, -0.04f, 5 - z), sceneInterface, _lataModel, _lataColision, 3);
            _lata4 = new EntityLata(new Vector3(0.3f, -0.04f, 5 - z), sceneInterface, _lataModel, _lataColision, 4);

            _caja2 = new EntityCaja(new Vector3(-2f, -1.05f, 5 - z), sceneInterface, _CajaModel);
            _lata5 = new EntityLata(new Vector3(-2.3f, -0.04f, 5 - z), sceneInterface, _lataModel, _lataColision, 5);
            _lata6 = new EntityLata(new Vector3(-2.1f, -0.04f, 5 - z), sceneInterface, _lataModel, _lataColision, 6);
            _lata7 = new EntityLata(new Vector3(-1.9f, -0.04f, 5 - z), sceneInterface, _lataModel, _lataColision, 7);
            _lata8 = new EntityLata(new Vector3(-1.7f, -0.04f, 5 - z), sceneInterface, _lataModel, _lataColision, 8);

            _caja3 = new EntityCaja(new Vector3(2, -1.05f, 5 - z), sceneInterface, _CajaModel);
            _lata9 = new EntityLata(new Vector3(2.3f, -0.04f, 5 - z), sceneInterface, _lataModel, _lataColision, 9);
            _lata10 = new EntityLata(new Vector3(2.1f, -0.04f, 5 - z), sceneInterface, _lataModel, _lataColision, 10);
            _lata11 = new EntityLata(new Vector3(1.9f, -0.04f, 5 - z), sceneInterface, _lataModel, _lataColision, 11);
            _lata12 = new EntityLata(new Vector3(1.7f, -0.04f, 5 - z), sceneInterface, _lataModel, _lataColision, 12);
        }
        /// <summary>
        /// Submits every box and can to both the scene and the simulation. Each call also creates
        /// and adds a new ground plane body.
        /// </summary>
        public void AñadeObjetosEscena(SceneInterface sceneInterface, Simulation simu)
        {
            _caja.AñadeObjetoEscena(sceneInterface, simu);
            _lata1.AñadeObjetoEscena(sceneInterface, simu);
            _lata2.AñadeObjetoEscena(sceneInterface, simu);
            _lata3.AñadeObjetoEscena(sceneInterface, simu);
            _lata4.AñadeObjetoEscena(sceneInterface, simu);

            _caja2.AñadeObjetoEscena(sceneInterface, simu);
            _lata5.AñadeObjetoEscena(sceneInterface, simu);
            _lata6.AñadeObjetoEscena(sceneInterface, simu);
            _lata7.AñadeObjetoEscena(sceneInterface, simu);
            _lata8.AñadeObjetoEscena(sceneInterface, simu);

            _caja3.AñadeObjetoEscena(sceneInterface, simu);
            _lata9.AñadeObjetoEscena(sceneInterface, simu);
            _lata10.AñadeObjetoEscena(sceneInterface, simu);
            _lata11.AñadeObjetoEscena(sceneInterface, simu);
            _lata12.AñadeObjetoEscena(sceneInterface, simu);

            // Infinite plane with an upward normal, lifted to Y = -1.05 so the boxes' bottom faces
            // rest on it.
            AddBody("GroundPlane", new Pose(new Vector3F(0, -1.05f, 0)), new PlaneShape(Vector3F.UnitY, 0.0f), MotionType.Static, simu);

        }

        /// <summary>
        /// Cans are dynamic bodies moved by the simulation, so their render objects follow only
        /// because this copies each pose every frame. The gametime argument is not read.
        /// </summary>
        public void update(GameTime gametime)
        {
            _lata1.update();
            _lata2.update();
            _lata3.update();
            _lata4.update();

            _lata5.update();
            _lata6.update();
            _lata7.update();
            _lata8.update();

            _lata9.update();
            _lata10.update();
            _lata11.update();
            _lata12.update();
            //si tumbas 12 cambia el estado del bono a inactivo
            if (latasTumbadas >= 12)
            {
                _estadosBono = EstadoBonos.inactivo;
                latasTumbadas = 0;
            }

        }

        #endregion

        #region añadir RigidBodys
        //añadimos el plano de tierra con sus reglas de fisica
        private RigidBody AddBody(string name, Pose pose, Shape shape, MotionType motionType,
          Simulation _simulation)
        {
            // Name, pose and motion type are set through the object initializer; the material
            // keeps the body's default.
            var body = new RigidBody(shape)
            {
                Name = name,
                Pose = pose,
                MotionType = motionType,
            };

            ((UniformMaterial)body.Material).DynamicFriction = 0.8f;
            // The body becomes part of the simulation immediately. The caller here ignores the
            // returned reference.
            _simulation.RigidBodies.Add(body);
            return body;
        }


        #endregion

        #region resetear estado fases bono
        /// <summary>
        /// Clears every can's hit flag so that SumaImpactoLata can count each can again, and
        /// restarts the knock-down counter.
        /// </summary>
        public void resetEstadoLatas()
        {
            _lata1.inpactoReci = false;
            _lata2.inpactoReci = false;
            _lata3.inpactoReci = false;
            _lata4.inpactoReci = false;

            _lata5.inpactoReci = false;
            _lata6.inpactoReci = false;
            _lata7.inpactoReci = false;
            _lata8.inpactoReci = false;

            _lata9.inpactoReci = false;
            _lata10.inpactoReci = false;
            _lata11.inpactoReci = false;
            _lata12.inpactoReci = false;
            latasTumbadas = 0;
        }
        #endregion

        //si impactas con una lata que no habia recibido impacto la marca y devuelve true
        public bool SumaImpactoLata(string name)
        {
            // Matches the body names given by EntityLata (numeroLata.ToString()). A first hit on a
            // can marks it and returns true. A repeated hit, or any other name such as
            // "GroundPlane" or "Caja", falls through to return false.
            switch (name)
            {
                case "1":
                    if (!_lata1.inpactoReci)
                    {
                        _lata1.inpactoReci = true;
                        return true;
                    }
                    break;
                case "2":
                    if (!_lata2.inpactoReci)
                    {
                        _lata2.inpactoReci = true;
                        return true;
                    }
                    break;
                case "3":
                    if (!_lata3.inpactoReci)
                    {
                        _lata3.inpactoReci = true;
                        return true;
                    }
                    break;
                case "4":
                    if (!_lata4.inpactoReci)
                    {
                        _lata4.inpactoReci = true;
                        return true;
                    }
                    break;
                case "5":
                    if (!_lata5.inpactoReci)
                    {
                        _lata5.inpactoReci = true;
                        return true;
                    }
                    break;
                case "6":
                    if (!_lata6.inpactoReci)
                    {
                        _lata6.inpactoReci = true;
                        return true;
                    }
                    break;
                case "7":
                    if (!_lata7.inpactoReci)
                    {
                        _lata7.inpactoReci = true;
                        return true;
                    }
                    break;
                case "8":
                    if (!_lata8.inpactoReci)
                    {
                        _lata8.inpactoReci = true;
                        return true;
                    }
                    break;
                case "9":
                    if (!_lata9.inpactoReci)
                    {
                        _lata9.inpactoReci = true;
                        return true;
                    }
                    break;
                case "10":
                    if (!_lata10.inpactoReci)
                    {
                        _lata10.inpactoReci = true;
                        return true;
                    }
                    break;
                case "11":
                    if (!_lata11.inpactoReci)
                    {
                        _lata11.inpactoReci = true;
                        return true;
                    }
                    break;
                case "12":
                    if (!_lata12.inpactoReci)
                    {
                        _lata12.inpactoReci = true;
                        return true;
                    }
                    break;
                default:

                    break;
            }
            return false;
        }

    }
    /// <summary>
    /// One can: a dynamic cylinder rigid body and a scene object that share the can's number as
    /// their name. The render object follows the body only through update.
    /// </summary>
    public class EntityLata
    {
        #region variables
        public SceneObject _lataObject;
        Matrix _matrixLata;
        RigidBody _rigiLata;
        float y;
        public bool inpactoReci;
        #endregion
        #region constructor
        public EntityLata(Vector3 posi, SceneInterface scene, Model model,
            Model lataColisionModel, int numeroLata)
        {

            // The cylinder has a radius of 0.037 and a height of 0.120, which gives a half height
            // of 0.06.
            var ciliShape = new CylinderShape(0.037f, 0.120f);
            // Each can gets its own material, with less friction (0.4 dynamic, 0.5 static) than
            // the 0.8 dynamic friction set on the ground plane.
            var materialLata = new UniformMaterial()
            {
                DynamicFriction = 0.4f,
                StaticFriction = 0.5f,
            };
            // The body is dynamic, so the simulation moves it when it is hit or falls. This makes
            // the constructor position only a starting pose.
            _rigiLata = new RigidBody(ciliShape, null, materialLata)
            {
                Name = numeroLata.ToString(),
                MotionType = MotionType.Dynamic,
                Pose = new Pose(new Vector3F(posi.X, posi.Y, posi.Z)),
            };


            y = 0.06f;
            _matrixLata = Matrix.CreateTranslation(posi);
            // The model and pose are copied from the body's starting position so the can is drawn
            // in the right place before the first update.
            _lataObject = new SceneObject(model, numeroLata.ToString());
            _lataObject.World = _matrixLata;
            _lataObject.UpdateType = UpdateType.Automatic;



        }
        #endregion
        #region estado latas
        public void reset()
        {

        }
        #endregion
        #region añadeEscena latas
        public void AñadeObjetoEscena(SceneInterface scene, Simulation simu)
        {
            scene.ObjectManager.Submit(_lataObject);
            simu.RigidBodies.Add(_rigiLata);
        }
        #endregion
        #region update
        /// <summary>
        /// This should run after the simulation step. Otherwise the can is drawn at the pose from
        /// the previous step.
        /// </summary>
        public void update()
        {
            var lataPose = _rigiLata.Pose;
            _lataObject.World = lataPose.ToXna();
        }
        #endregion


        //transformamos el bouningbox en la pivot transform que es el centro
        public Vector3 PivotTransformaBoundigBoxCenter()
        {
            // Scales the corners of the object's bounding box by 0.01 and averages them, which
            // equals 0.005 × (Min + Max). For example, Min (-4, 0, -4) and Max (4, 12, 4) give (0,
            // 0.06, 0).
            return (Vector3.Transform(_lataObject.ObjectBoundingBox.Min, Matrix.CreateScale(0.01f))
                    + Vector3.Transform(_lataObject.ObjectBoundingBox.Max, Matrix.CreateScale(0.01f))) * 0.5f;
        }
    }
}
