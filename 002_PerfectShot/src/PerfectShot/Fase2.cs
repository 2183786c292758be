using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using DigitalRune.Geometry;
using DigitalRune.Geometry.Shapes;
using DigitalRune.Mathematics.Algebra;
using DigitalRune.Physics;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;

namespace PerfectShot
{
    /// <summary>
    /// Escenario del edificio: cuatro muñecos se levantan en sitios al azar delante de la fachada
    /// y caen al recibir un disparo o al acabar su tiempo. PerfectShotGame counts the figures hit
    /// and ends the stage.
    /// </summary>
    class Fase2
    {
        /// <summary>
        /// At most this many figures are up, or on their way up, at once.
        /// </summary>
        const int maximoLevantados = 2;

        /// <summary>
        /// Where a figure may rise: doors and windows along the front of the building.
        /// </summary>
        static readonly Vector3[] posiciones =
        {
            new Vector3(-12, -1.05f, -29), new Vector3(-4, -1.05f, -29), new Vector3(4, -1.05f, -29), new Vector3(12, -1.05f, -29),
            new Vector3(-12, 3, -29), new Vector3(-4, 3, -29), new Vector3(4, 3, -29), new Vector3(12, 3, -29),
            new Vector3(-8, 7, -29), new Vector3(8, 7, -29)
        };

        EntityPose[] figuras = new EntityPose[4];
        Vector3[] posicionFigura = new Vector3[4];
        /// <summary>
        /// Time each figure on the ground still waits before it may rise again.
        /// </summary>
        TimeSpan[] esperaFigura = new TimeSpan[4];

        RigidBody fachada;
        SceneObject fachadaObjeto;

        public Fase2(ContentManager content, SceneInterface sceneInterface, Simulation simu)
        {
            for (int i = 0; i < figuras.Length; i++)
            {
                int numero = i + 1;
                Model modelo = content.Load<Model>("Scenes/Models/figura" + numero);
                Model modeloColision = content.Load<Model>("Scenes/Models/figura" + numero + "colision");
                if (modeloColision.Tag == null)
                {
                    modeloColision.Tag = FormaColision(modeloColision);
                }
                posicionFigura[i] = posiciones[i];
                figuras[i] = new EntityPose(numero, posiciones[i], simu, sceneInterface, modelo, modeloColision, "Figura" + numero);
            }

            // The front of the building, 40 wide and 12 high, just behind the figures.
            fachada = new RigidBody(new BoxShape(40, 12, 1))
            {
                Name = "Fachada",
                Pose = new Pose(new Vector3F(0, 4.95f, -30)),
                MotionType = MotionType.Static,
            };
            fachadaObjeto = new SceneObject(content.Load<Model>("Scenes/Models/caja"), "Fachada");
            fachadaObjeto.World = Matrix.CreateScale(40, 12, 1) * Matrix.CreateTranslation(0, -1.05f, -30);
        }

        /// <summary>
        /// Adds the building and the figures, all lying down, so the stage starts afresh.
        /// </summary>
        public void AñadeObjetosEscena(SceneInterface sceneInterface, Simulation simu)
        {
            sceneInterface.ObjectManager.Submit(fachadaObjeto);
            simu.RigidBodies.Add(fachada);
            for (int i = 0; i < figuras.Length; i++)
            {
                figuras[i].angulo = 87.8f;
                figuras[i].estaSuelo = true;
                figuras[i].tumbaMuñeco = false;
                figuras[i].levantaMuñeco = false;
                figuras[i].estaLevantado = false;
                esperaFigura[i] = TimeSpan.FromSeconds(1 + i);
                figuras[i].AñadeObjetoEscena(simu, sceneInterface);
            }
        }

        public void Update(float elapsedTime, GameTime gameTime, SceneInterface sceneInterface)
        {
            int levantados = 0;
            foreach (EntityPose figura in figuras)
            {
                if (!figura.estaSuelo || figura.levantaMuñeco)
                {
                    levantados++;
                }
            }

            for (int i = 0; i < figuras.Length; i++)
            {
                EntityPose figura = figuras[i];
                if (figura.estaSuelo && !figura.levantaMuñeco)
                {
                    esperaFigura[i] -= gameTime.ElapsedGameTime;
                    if (esperaFigura[i] <= TimeSpan.Zero && levantados < maximoLevantados)
                    {
                        posicionFigura[i] = PosicionLibre();
                        figura.NuevaPosicion(posicionFigura[i]);
                        figura.levantaMuñeco = true;
                        esperaFigura[i] = TimeSpan.FromSeconds(1 + PerfectShotGame.randomNumer.NextDouble() * 2);
                        levantados++;
                    }
                }
                figura.Update(elapsedTime, gameTime, sceneInterface);
            }
        }

        /// <summary>
        /// Knocks the named figure down; a figure already falling or down is left as it is.
        /// </summary>
        public void tumbaMuñeco(string name)
        {
            EntityPose figura = Figura(name);
            if (figura != null && !figura.estaSuelo && !figura.tumbaMuñeco)
            {
                figura.levantaMuñeco = false;
                figura.estaLevantado = false;
                figura.tumbaMuñeco = true;
            }
        }

        /// <summary>
        /// The figure's number (1 to 4), which says where its head is; 0 for any other name.
        /// </summary>
        public int GetNumeroFigura(string name)
        {
            EntityPose figura = Figura(name);
            return figura == null ? 0 : figura.GetNumeroFigura;
        }

        EntityPose Figura(string name)
        {
            return Array.Find(figuras, f => f._pose1Object.Name == name);
        }

        /// <summary>
        /// A random place that no other figure is using.
        /// </summary>
        Vector3 PosicionLibre()
        {
            List<Vector3> libres = new List<Vector3>(posiciones);
            for (int i = 0; i < figuras.Length; i++)
            {
                if (!figuras[i].estaSuelo || figuras[i].levantaMuñeco)
                {
                    libres.Remove(posicionFigura[i]);
                }
            }
            return libres[PerfectShotGame.randomNumer.Next(libres.Count)];
        }

        /// <summary>
        /// The triangles of a collision model, in model space, as EntityPose reads them from the
        /// model's Tag.
        /// </summary>
        static TriangleMeshShape FormaColision(Model model)
        {
            Matrix[] huesos = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(huesos);

            List<Vector3F> vertices = new List<Vector3F>();
            List<int> indices = new List<int>();
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    int stride = part.VertexBuffer.VertexDeclaration.VertexStride;
                    Vector3[] puntos = new Vector3[part.NumVertices];
                    part.VertexBuffer.GetData(part.VertexOffset * stride, puntos, 0, part.NumVertices, stride);

                    short[] indicesParte = new short[part.PrimitiveCount * 3];
                    part.IndexBuffer.GetData(part.StartIndex * sizeof(short), indicesParte, 0, indicesParte.Length);

                    foreach (short indice in indicesParte)
                    {
                        indices.Add(vertices.Count + indice);
                    }
                    foreach (Vector3 punto in puntos)
                    {
                        Vector3 p = Vector3.Transform(punto, huesos[mesh.ParentBone.Index]);
                        vertices.Add(new Vector3F(p.X, p.Y, p.Z));
                    }
                }
            }
            return new TriangleMeshShape(vertices.ToArray(), indices.ToArray());
        }
    }
}
