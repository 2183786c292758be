/*
 * Particle system for short impact puffs. It only fills in ParticleSettings for the base
 * ParticleSystem, using the smoke texture, a white tint, and small sizes and speeds. Each particle
 * lasts 0.4 seconds, and the system is capped at 180 particles.
 */
using System;
using Particles;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace SystemParticles
{
    class ImpactParticles: ParticleSystem
    {
        public ImpactParticles(Game game, ContentManager content)
            : base(game, content)
        {
        }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = @"Scenes/Models/smoke";

            settings.MaxParticles = 180;
            settings.Duration = TimeSpan.FromSeconds(.4f);

            settings.MinHorizontalVelocity = .01f;
            settings.MaxHorizontalVelocity = .04f;

            settings.MinVerticalVelocity = .01f;
            settings.MaxVerticalVelocity = .03f;

            // Gravity points mostly along +X with a slight downward pull, so the puffs drift
            // sideways far more than they fall.
            settings.Gravity = new Vector3(.8f, -.05f, 0);

            settings.EndVelocity = .04f;

            settings.MinRotateSpeed = -1;
            settings.MaxRotateSpeed = 1;

            settings.MinStartSize =.10f;
            settings.MaxStartSize = .4f;

            // End sizes of 0.20 to 0.35 compare with start sizes of 0.10 to 0.40, so small puffs
            // grow while the largest shrink.
            settings.MinEndSize = .20f;
            settings.MaxEndSize = .35f;

            settings.MinColor = Color.White;
            settings.MaxColor = Color.White;
        }
    }
}
