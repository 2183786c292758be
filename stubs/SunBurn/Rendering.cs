// Stand-in for the SunBurn lighting and rendering engine (SynapseGaming.LightingSystem), which
// cannot be had here: scene objects, the render manager and the engine's splash screen.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Core;

namespace SynapseGaming.LightingSystem.Rendering
{
    /// <summary>
    /// Places models in a scene and draws them plainly. SceneObject turns on each BasicEffect's
    /// default lighting and takes its object-space box from the vertex positions moved by the
    /// absolute bone transforms. BaseRenderManager.Render draws every submitted object whose
    /// visibility is not None with the view and projection that SceneInterface.BeginFrameRendering
    /// hands it, so Render belongs between that call and EndFrameRendering. The splash component
    /// draws nothing and sets DisplayComplete once two seconds of game time have passed.
    /// </summary>
    public enum ObjectVisibility
    {
        None,
        Rendered,
        RenderedAndCastShadows
    }

    public enum UpdateType
    {
        None,
        Automatic
    }

    /// <summary>A model placed in the scene.</summary>
    public class SceneObject
    {
        public SceneObject(Model model, string name)
        {
            Model = model;
            Name = name;
            World = Matrix.Identity;
            Visibility = ObjectVisibility.RenderedAndCastShadows;
            ObjectBoundingBox = ModelBounds(model);
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                }
            }
        }

        public Model Model { get; private set; }
        public string Name { get; set; }
        public Matrix World { get; set; }
        public ObjectVisibility Visibility { get; set; }
        public UpdateType UpdateType { get; set; }

        /// <summary>The model's box in object space, over all its meshes.</summary>
        public BoundingBox ObjectBoundingBox { get; private set; }

        static BoundingBox ModelBounds(Model model)
        {
            Matrix[] bones = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(bones);
            Vector3 min = new Vector3(float.MaxValue);
            Vector3 max = new Vector3(float.MinValue);
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    VertexElement position = Array.Find(part.VertexBuffer.VertexDeclaration.GetVertexElements(), e => e.VertexElementUsage == VertexElementUsage.Position);
                    int stride = part.VertexBuffer.VertexDeclaration.VertexStride;
                    Vector3[] points = new Vector3[part.NumVertices];
                    part.VertexBuffer.GetData(part.VertexOffset * stride + position.Offset, points, 0, part.NumVertices, stride);
                    foreach (Vector3 point in points)
                    {
                        Vector3 p = Vector3.Transform(point, bones[mesh.ParentBone.Index]);
                        min = Vector3.Min(min, p);
                        max = Vector3.Max(max, p);
                    }
                }
            }
            return new BoundingBox(min, max);
        }
    }

    /// <summary>Draws the submitted, visible objects with the frame's view and projection.</summary>
    public class BaseRenderManager
    {
        readonly GraphicsDeviceManager graphics;
        readonly ObjectManager objectManager;
        internal ISceneState sceneState;

        internal BaseRenderManager(GraphicsDeviceManager graphics, ObjectManager objectManager)
        {
            this.graphics = graphics;
            this.objectManager = objectManager;
        }

        public bool ClearBackBufferEnabled { get; set; }

        public void Render()
        {
            GraphicsDevice device = graphics.GraphicsDevice;
            if (ClearBackBufferEnabled)
            {
                device.Clear(Color.Black);
            }
            device.BlendState = BlendState.Opaque;
            device.DepthStencilState = DepthStencilState.Default;
            device.RasterizerState = RasterizerState.CullCounterClockwise;
            foreach (SceneObject sceneObject in objectManager.objects)
            {
                if (sceneObject.Visibility != ObjectVisibility.None)
                {
                    sceneObject.Model.Draw(sceneObject.World, sceneState.View, sceneState.Projection);
                }
            }
        }
    }

    /// <summary>
    /// The engine's start-up splash. The stand-in shows no logo; it only keeps the game waiting
    /// for as long as the splash would last.
    /// </summary>
    public class SplashScreenGameComponent : GameComponent
    {
        static readonly TimeSpan duration = TimeSpan.FromSeconds(2);
        TimeSpan shown;

        public SplashScreenGameComponent(Game game, GraphicsDeviceManager graphics)
            : base(game)
        {
            DisplayComplete = false;
        }

        /// <summary>True once the splash time is over.</summary>
        public static bool DisplayComplete { get; private set; }

        public override void Update(GameTime gameTime)
        {
            shown += gameTime.ElapsedGameTime;
            if (shown >= duration)
            {
                DisplayComplete = true;
            }
        }
    }
}
