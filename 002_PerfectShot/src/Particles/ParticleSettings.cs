using System;
using Microsoft.Xna.Framework;

namespace Particles
{
    /// <summary>
    /// Ajustes de un sistema de particulas. Each particle picks its own values at random between
    /// the Min and Max of each pair when it is added.
    /// </summary>
    public class ParticleSettings
    {
        public string TextureName;

        public int MaxParticles = 100;

        /// <summary>
        /// How long each particle lives.
        /// </summary>
        public TimeSpan Duration = TimeSpan.FromSeconds(1);

        public float MinHorizontalVelocity;
        public float MaxHorizontalVelocity;

        public float MinVerticalVelocity;
        public float MaxVerticalVelocity;

        /// <summary>
        /// Constant acceleration over the particle's life, in units per second squared.
        /// </summary>
        public Vector3 Gravity = Vector3.Zero;

        /// <summary>
        /// Speed at the end of the life as a fraction of the starting speed: 1 keeps it, 0 stops
        /// the particle as it dies.
        /// </summary>
        public float EndVelocity = 1;

        public Color MinColor = Color.White;
        public Color MaxColor = Color.White;

        /// <summary>
        /// Spin in radians per second.
        /// </summary>
        public float MinRotateSpeed;
        public float MaxRotateSpeed;

        public float MinStartSize = 1;
        public float MaxStartSize = 1;

        public float MinEndSize = 1;
        public float MaxEndSize = 1;
    }
}
