/*
 * Shows a full-screen texture that fades with the screen transition. Once
 * SplashScreenGameComponent reports its display complete, the screen counts three seconds and then
 * replaces itself with PressStart.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Rendering;

namespace PerfectShot
{
    class PantallaValteTix : GameScreen
    {
        ContentManager content;
        Texture2D backgroundTexture;
        float tiempo = 0;
        TimeSpan timeApha = TimeSpan.FromSeconds(0.5);
        /// <summary>
        /// Only the Seconds component (3) is compared, so the wait is a little over three seconds.
        /// </summary>
        TimeSpan espera = new TimeSpan(0, 0, 3);
        public PantallaValteTix()
        {
        }
        public override void LoadContent()
        {
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
            backgroundTexture = content.Load<Texture2D>("Textures/MelroRa");
        }

        public override void UnloadContent()
        {
            content.Unload();
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Time builds up only after the splash component is finished, so the three seconds
            // begin then.
            if (SplashScreenGameComponent.DisplayComplete)
            {
                tiempo += (float)gameTime.ElapsedGameTime.TotalSeconds;
            }
            if (tiempo > espera.Seconds)
            {
                tiempo = 0;
                quitaPantalla();
            }
            // Passing false for coveredByOtherScreen keeps this screen from treating itself as
            // covered.
            base.Update(gameTime, otherScreenHasFocus, false);
        }
        public void quitaPantalla()
        {
            this.ScreenManager.RemoveScreen(this);
            this.ScreenManager.AddScreen(new PressStart(), null);
        }
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);
            spriteBatch.Begin();
            // Each colour channel is set to TransitionAlpha, so the image fades in from black and
            // back out to black.
            spriteBatch.Draw(backgroundTexture, fullscreen,
                             new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha));
            spriteBatch.End();
        }
    }
}
