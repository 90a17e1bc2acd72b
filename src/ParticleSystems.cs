/*
 * Sets up two particle systems for a shot: a pale smoke that lingers behind it and a short, bright
 * flash. Each system only fills in settings that its base class reads. The base class picks each
 * particle's colour, size and speed between the paired minimum and maximum.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Particles3DSample
{
    /// <summary>
    /// 弾を打った時の煙。弾の後ろに薄く残る。
    /// </summary>
    public class ShootSmokeParticleSystem : ParticleSystem
    {
        public ShootSmokeParticleSystem(Game game, ContentManager content) : base(game, content) { }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.MaxParticles = 600;
            settings.Duration = TimeSpan.FromSeconds(0.6);
            settings.MaxHorizontalVelocity = 5;
            settings.MinVerticalVelocity = 0;
            settings.MaxVerticalVelocity = 10;
            settings.MinColor = new Color(180, 180, 200);
            settings.MaxColor = Color.White;
            settings.MinStartSize = 8;
            settings.MaxStartSize = 12;
            settings.MinEndSize = 20;
            // Particles grow from a start size of 8–12 to an end size of 20–30, so the smoke
            // swells as it lives out its 0.6 s.
            settings.MaxEndSize = 30;
        }
    }

    /// <summary>
    /// 打った時の光。すぐ消える明るい光。
    /// </summary>
    public class FlashLightParticleSystem : ParticleSystem
    {
        public FlashLightParticleSystem(Game game, ContentManager content) : base(game, content) { }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.MaxParticles = 400;
            settings.Duration = TimeSpan.FromSeconds(0.15);
            settings.MinColor = Color.LightYellow;
            settings.MaxColor = Color.White;
            settings.MinStartSize = 30;
            settings.MaxStartSize = 40;
            settings.MinEndSize = 10;
            settings.MaxEndSize = 20;
            // Additive blending adds the flash's colour onto what lies behind it, so overlapping
            // flashes grow brighter. Each flash shrinks from a size of 30–40 to 10–20 within 0.15
            // s.
            settings.BlendState = BlendState.Additive;
        }
    }
}
