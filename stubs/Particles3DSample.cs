// Stand-in for the Particles3DSample library (ParticleSystem, its five sample systems and
// Projectile), which no registry serves. A small working replacement: particles are kept, move by
// their velocity and gravity, grow or shrink, fade and die by their system's settings, and are
// drawn after the scene as camera-facing coloured quads through BasicEffect (no custom shader and
// no content file is needed).
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Particles3DSample
{
    /// <summary>
    /// The numbers that make one kind of particle: how long it lives, how it moves, its size and
    /// colour range, and how it blends.
    /// </summary>
    public class ParticleSettings
    {
        /// <summary>
        /// Unlike the sample's ParticleSettings, there is no texture name, duration randomness, end
        /// velocity or rotation. Every particle here lives exactly Duration and changes speed only
        /// by Gravity.
        /// </summary>
        public int MaxParticles = 100;
        public TimeSpan Duration = TimeSpan.FromSeconds(1);
        public float EmitterVelocitySensitivity = 1;
        public float MinHorizontalVelocity = 0;
        public float MaxHorizontalVelocity = 0;
        public float MinVerticalVelocity = 0;
        public float MaxVerticalVelocity = 0;
        public Vector3 Gravity = Vector3.Zero;
        public Color MinColor = Color.White;
        public Color MaxColor = Color.White;
        public float MinStartSize = 10;
        public float MaxStartSize = 10;
        public float MinEndSize = 10;
        public float MaxEndSize = 10;
        public BlendState BlendState = BlendState.AlphaBlend;
    }

    public abstract class ParticleSystem : DrawableGameComponent
    {
        struct Particle
        {
            public Vector3 Position;
            public Vector3 Velocity;
            public Color Color;
            public float StartSize;
            public float EndSize;
            public float Age;
        }

        static readonly Random random = new Random();
        readonly ParticleSettings settings = new ParticleSettings();
        readonly List<Particle> particles = new List<Particle>();
        VertexPositionColor[] vertices = new VertexPositionColor[0];
        BasicEffect effect;
        Matrix view = Matrix.Identity;
        Matrix projection = Matrix.Identity;

        protected ParticleSystem(Game game, ContentManager content)
            : base(game)
        {
            // The content manager is ignored here. The sample's ParticleSystem keeps it to load
            // its particle effect and texture; this stub needs neither.
            InitializeSettings(settings);
        }

        /// <summary>
        /// Each system fills in its own settings.
        /// </summary>
        protected abstract void InitializeSettings(ParticleSettings settings);

        protected override void LoadContent()
        {
            effect = new BasicEffect(GraphicsDevice);
            effect.VertexColorEnabled = true;
        }

        public void SetCamera(Matrix view, Matrix projection)
        {
            this.view = view;
            this.projection = projection;
        }

        /// <summary>
        /// Adds a particle at position. It moves with velocity scaled by the system's sensitivity,
        /// plus a random horizontal and vertical part from the settings. A full system drops it.
        /// </summary>
        public void AddParticle(Vector3 position, Vector3 velocity)
        {
            if (particles.Count >= settings.MaxParticles)
            {
                return;
            }
            float horizontal = Lerp(settings.MinHorizontalVelocity, settings.MaxHorizontalVelocity);
            double angle = random.NextDouble() * Math.PI * 2;
            Particle p = new Particle();
            p.Position = position;
            p.Velocity = velocity * settings.EmitterVelocitySensitivity
                + new Vector3(horizontal * (float)Math.Cos(angle),
                              Lerp(settings.MinVerticalVelocity, settings.MaxVerticalVelocity),
                              horizontal * (float)Math.Sin(angle));
            p.Color = Color.Lerp(settings.MinColor, settings.MaxColor, (float)random.NextDouble());
            p.StartSize = Lerp(settings.MinStartSize, settings.MaxStartSize);
            p.EndSize = Lerp(settings.MinEndSize, settings.MaxEndSize);
            particles.Add(p);
        }

        static float Lerp(float min, float max)
        {
            return MathHelper.Lerp(min, max, (float)random.NextDouble());
        }

        public override void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            float duration = (float)settings.Duration.TotalSeconds;
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                Particle p = particles[i];
                p.Age += elapsed;
                if (p.Age >= duration)
                {
                    particles.RemoveAt(i);
                    continue;
                }
                p.Position += p.Velocity * elapsed;
                p.Velocity += settings.Gravity * elapsed;
                particles[i] = p;
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Particles are drawn as untextured, vertex-coloured quads through BasicEffect, fading by
        /// age. The sample instead draws textured particles through its own particle shader.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (particles.Count == 0)
            {
                return;
            }
            if (vertices.Length < particles.Count * 6)
            {
                vertices = new VertexPositionColor[settings.MaxParticles * 6];
            }
            Matrix camera = Matrix.Invert(view);
            float duration = (float)settings.Duration.TotalSeconds;
            for (int i = 0; i < particles.Count; i++)
            {
                Particle p = particles[i];
                float life = p.Age / duration;
                float half = MathHelper.Lerp(p.StartSize, p.EndSize, life) / 2;
                Vector3 right = camera.Right * half;
                Vector3 up = camera.Up * half;
                Color color = p.Color * (1 - life);
                vertices[i * 6] = new VertexPositionColor(p.Position - right + up, color);
                vertices[i * 6 + 1] = new VertexPositionColor(p.Position + right + up, color);
                vertices[i * 6 + 2] = new VertexPositionColor(p.Position - right - up, color);
                vertices[i * 6 + 3] = vertices[i * 6 + 1];
                vertices[i * 6 + 4] = new VertexPositionColor(p.Position + right - up, color);
                vertices[i * 6 + 5] = vertices[i * 6 + 2];
            }
            effect.View = view;
            effect.Projection = projection;
            effect.World = Matrix.Identity;
            GraphicsDevice.BlendState = settings.BlendState;
            GraphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
            GraphicsDevice.RasterizerState = RasterizerState.CullNone;
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, particles.Count * 2);
            }
            GraphicsDevice.BlendState = BlendState.Opaque;
            GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
        }
    }

    public class ExplosionParticleSystem : ParticleSystem
    {
        public ExplosionParticleSystem(Game game, ContentManager content) : base(game, content) { }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.MaxParticles = 400;
            settings.Duration = TimeSpan.FromSeconds(1.5);
            settings.MinHorizontalVelocity = 40;
            settings.MaxHorizontalVelocity = 120;
            settings.MinVerticalVelocity = -40;
            settings.MaxVerticalVelocity = 80;
            settings.MinColor = Color.DarkOrange;
            settings.MaxColor = Color.Yellow;
            settings.MinStartSize = 15;
            settings.MaxStartSize = 30;
            settings.MinEndSize = 60;
            settings.MaxEndSize = 120;
            settings.BlendState = BlendState.Additive;
        }
    }

    public class ExplosionSmokeParticleSystem : ParticleSystem
    {
        public ExplosionSmokeParticleSystem(Game game, ContentManager content) : base(game, content) { }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.MaxParticles = 200;
            settings.Duration = TimeSpan.FromSeconds(3);
            settings.MinHorizontalVelocity = 0;
            settings.MaxHorizontalVelocity = 60;
            settings.MinVerticalVelocity = -20;
            settings.MaxVerticalVelocity = 60;
            settings.Gravity = new Vector3(0, -20, 0);
            settings.MinColor = Color.DimGray;
            settings.MaxColor = Color.LightGray;
            settings.MinStartSize = 20;
            settings.MaxStartSize = 40;
            settings.MinEndSize = 80;
            settings.MaxEndSize = 160;
        }
    }

    public class ProjectileTrailParticleSystem : ParticleSystem
    {
        public ProjectileTrailParticleSystem(Game game, ContentManager content) : base(game, content) { }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.MaxParticles = 500;
            settings.Duration = TimeSpan.FromSeconds(2);
            settings.EmitterVelocitySensitivity = 0.1f;
            settings.MaxHorizontalVelocity = 5;
            settings.MinVerticalVelocity = -5;
            settings.MaxVerticalVelocity = 5;
            settings.MinColor = Color.Gray;
            settings.MaxColor = Color.WhiteSmoke;
            settings.MinStartSize = 3;
            settings.MaxStartSize = 6;
            settings.MinEndSize = 10;
            settings.MaxEndSize = 20;
        }
    }

    public class SmokePlumeParticleSystem : ParticleSystem
    {
        public SmokePlumeParticleSystem(Game game, ContentManager content) : base(game, content) { }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.MaxParticles = 600;
            settings.Duration = TimeSpan.FromSeconds(5);
            settings.MaxHorizontalVelocity = 10;
            settings.MinVerticalVelocity = 10;
            settings.MaxVerticalVelocity = 20;
            settings.Gravity = new Vector3(-10, 0, 0);
            settings.MinColor = Color.Gray;
            settings.MaxColor = Color.LightGray;
            settings.MinStartSize = 10;
            settings.MaxStartSize = 20;
            settings.MinEndSize = 50;
            settings.MaxEndSize = 100;
        }
    }

    public class FireParticleSystem : ParticleSystem
    {
        public FireParticleSystem(Game game, ContentManager content) : base(game, content) { }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.MaxParticles = 1200;
            settings.Duration = TimeSpan.FromSeconds(2);
            settings.EmitterVelocitySensitivity = 0;
            settings.MaxHorizontalVelocity = 15;
            settings.MinVerticalVelocity = -10;
            settings.MaxVerticalVelocity = 10;
            settings.Gravity = new Vector3(0, 15, 0);
            settings.MinColor = Color.OrangeRed;
            settings.MaxColor = Color.Orange;
            settings.MinStartSize = 5;
            settings.MaxStartSize = 10;
            settings.MinEndSize = 10;
            settings.MaxEndSize = 40;
            settings.BlendState = BlendState.Additive;
        }
    }

    /// <summary>
    /// A projectile of the sample: it ages with each update and lives for a fixed time.
    /// </summary>
    public class Projectile
    {
        /// <summary>
        /// This projectile only counts its age. The sample's Projectile also moves under gravity,
        /// leaves trail particles and bursts into explosion particles when its time is up.
        /// </summary>
        static readonly TimeSpan lifespan = TimeSpan.FromSeconds(1.5);
        TimeSpan age;

        /// <summary>
        /// Ages the projectile; false once its time is up.
        /// </summary>
        public bool Update(GameTime gameTime)
        {
            age += gameTime.ElapsedGameTime;
            return age < lifespan;
        }
    }
}
