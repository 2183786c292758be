/*
 * Builds one static box for the bonus stage as two matching halves: a rigid body for the physics
 * simulation and a scene object for rendering. The constructor only creates both, and neither
 * exists in the world until AñadeObjetoEscena submits the object and adds the body. Because the
 * body is static, nothing moves either half afterwards.
 */
#region Using Statements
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
    #region caja
    class EntityCaja
    {
        public SceneObject _cajaObject;
        Matrix _matrixCaja;
        RigidBody rigiCaja;

        public EntityCaja(Vector3 posi, SceneInterface scene, Model model)
        {

            BoxShape _shapeCaja = new BoxShape(new Vector3F(1, 1, 1));


            // The box is one unit on each side, so raising its centre by half of that (0.5) puts
            // its bottom face at posi.Y, the same height where the render model is placed.
            this.rigiCaja = new RigidBody(_shapeCaja)
            {
                Name = "Caja",
                MotionType = MotionType.Static,
                Pose = new Pose(new Vector3F(posi.X, posi.Y + 0.5f, posi.Z)),
            };

            _matrixCaja = Matrix.CreateTranslation(posi);
            this._cajaObject = new SceneObject(model, "Caja");
            this._cajaObject.World = _matrixCaja;

        }


        public void AñadeObjetoEscena(SceneInterface scene, Simulation simu)
        {
            scene.ObjectManager.Submit(this._cajaObject);
            simu.RigidBodies.Add(this.rigiCaja);
        }

    }
    #endregion
}
