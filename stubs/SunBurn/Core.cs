// Stand-in for the SunBurn lighting and rendering engine (SynapseGaming.LightingSystem), which
// cannot be had here. It is a plain renderer: no lighting, shadows or post-processing. The scene
// interface keeps the objects that the game submits and draws their models with the models' own
// BasicEffect, so the play field can be seen.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Editor;
using SynapseGaming.LightingSystem.Rendering;

namespace SynapseGaming.LightingSystem.Core
{
    public enum DetailPreference
    {
        Medium,
        High
    }

    public enum SamplingPreference
    {
        Anisotropic
    }

    /// <summary>Quality settings; the plain renderer reads none of them.</summary>
    public class LightingSystemPreferences
    {
        public DetailPreference EffectDetail { get; set; }
        public int MaxAnisotropy { get; set; }
        public DetailPreference PostProcessingDetail { get; set; }
        public DetailPreference ShadowDetail { get; set; }
        public float ShadowQuality { get; set; }
        public SamplingPreference TextureSampling { get; set; }
    }

    /// <summary>Owns the engine's shared resources; the stand-in has none.</summary>
    public class LightingSystemManager
    {
        public LightingSystemManager(IServiceProvider services, ContentManager content)
        {
        }

        public void Unload()
        {
        }
    }

    /// <summary>Off-screen buffers of the deferred renderer; the plain renderer draws straight to the back buffer.</summary>
    public class FrameBuffers
    {
        public FrameBuffers(GraphicsDeviceManager graphics, DetailPreference detail, DetailPreference postProcessingDetail)
        {
        }

        public void Unload()
        {
        }
    }

    public interface ISceneState
    {
        Matrix View { get; }
        Matrix Projection { get; }
    }

    /// <summary>The camera of the frame being rendered.</summary>
    public class SceneState : ISceneState
    {
        public Matrix View { get; private set; }
        public Matrix Projection { get; private set; }

        public void BeginFrameRendering(Matrix view, Matrix projection, GameTime gameTime, SceneEnvironment environment, FrameBuffers frameBuffers, bool renderingToScreen)
        {
            View = view;
            Projection = projection;
        }

        public void EndFrameRendering()
        {
        }
    }

    /// <summary>Takes ownership of resources so they are released with the scene interface.</summary>
    public class ResourceManager
    {
        public void AssignOwnership(object resource)
        {
        }
    }

    /// <summary>Holds the objects submitted to the scene.</summary>
    public class ObjectManager
    {
        internal readonly List<SceneObject> objects = new List<SceneObject>();

        public void Submit(SceneObject sceneObject)
        {
            objects.Add(sceneObject);
        }

        public void Clear()
        {
            objects.Clear();
        }
    }

    /// <summary>The engine's entry point: managers, submitted scenes and the frame being rendered.</summary>
    public class SceneInterface
    {
        readonly List<Scene> scenes = new List<Scene>();

        public SceneInterface(GraphicsDeviceManager graphics)
        {
            ResourceManager = new ResourceManager();
            ObjectManager = new ObjectManager();
            Editor = new SceneEditor();
            RenderManager = new BaseRenderManager(graphics, ObjectManager);
        }

        public ResourceManager ResourceManager { get; private set; }
        public ObjectManager ObjectManager { get; private set; }
        public SceneEditor Editor { get; private set; }
        public BaseRenderManager RenderManager { get; private set; }

        public void CreateDefaultManagers(bool useDeferredRendering)
        {
        }

        public void Submit(Scene scene)
        {
            scenes.Add(scene);
        }

        /// <summary>Removes every submitted scene and object.</summary>
        public void Clear()
        {
            scenes.Clear();
            ObjectManager.Clear();
        }

        public void Update(GameTime gameTime)
        {
        }

        public void BeginFrameRendering(ISceneState sceneState)
        {
            RenderManager.sceneState = sceneState;
        }

        public void EndFrameRendering()
        {
            RenderManager.sceneState = null;
        }

        public void Unload()
        {
            Clear();
        }
    }
}

namespace SynapseGaming.LightingSystem.Editor
{
    /// <summary>The in-game scene editor; the stand-in never attaches.</summary>
    public class SceneEditor
    {
        public Keys LaunchKey { get; set; }

        public bool EditorAttached
        {
            get { return false; }
        }
    }
}
