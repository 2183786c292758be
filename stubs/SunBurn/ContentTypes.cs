// Stand-in for the SunBurn lighting and rendering engine (SynapseGaming.LightingSystem), which
// cannot be had here: the content types that the game loads through its ContentManager. They are
// built from placeholder XML assets (Content/Content.xnb, Scenes/Scene*.xnb,
// Environment/Environment.xnb) whose .xnb names these types and this assembly, so keep both names.
using System;

namespace SynapseGaming.LightingSystem.Core
{
    /// <summary>The scene's environment settings; the stand-in holds none.</summary>
    public class SceneEnvironment : IDisposable
    {
        public void Dispose()
        {
        }
    }

    /// <summary>The repository of shared materials and effects; the stand-in holds none.</summary>
    public class ContentRepository : IDisposable
    {
        public void Clear()
        {
        }

        public void Dispose()
        {
        }
    }
}

namespace SynapseGaming.LightingSystem.Rendering
{
    /// <summary>A scene built in the SunBurn editor; the placeholder scene is empty.</summary>
    public class Scene : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
