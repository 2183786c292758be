using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace PerfectShot
{
    /// <summary>
    /// Muestra la pantalla de presentacion del juego
    /// </summary>
    class Presentacion : GameScreen
    {
        #region Campos

        /// <summary>
        /// This screen keeps its own ContentManager, so its texture is loaded apart from other
        /// screens' content.
        /// </summary>
        ContentManager content;
        Texture2D fondoTextura;
        SpriteBatch spriteBach;
        Viewport viewport;
        Rectangle fullScreen;

        #endregion


        #region Metodos

        /// <summary>
        /// Constructor.
        /// </summary>
        public Presentacion()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }


        /// <summary>
        /// Cargado del contenido de la pantalla
        /// </summary>
        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            fondoTextura = content.Load<Texture2D>("Textures/PruebaMenus");

            spriteBach = ScreenManager.SpriteBatch;
            viewport = ScreenManager.GraphicsDevice.Viewport;
            // The rectangle is taken once at load, so the background keeps the viewport size of
            // that moment.
            fullScreen = new Rectangle(0, 0, viewport.Width, viewport.Height);
            base.LoadContent();
        }


        /// <summary>
        /// Descargado del contenido de la pantalla.
        /// </summary>
        public override void UnloadContent()
        {
            content.Unload();
            base.UnloadContent();
        }

        /// <summary>
        /// Actualiza el estado de la pantalla.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // coveredByOtherScreen is always passed as false, so the base update never treats this
            // screen as covered by another one.
            base.Update(gameTime, otherScreenHasFocus, false);
        }


        /// <summary>
        /// Dibujado de la pantalla
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            spriteBach.Begin();
            // Using TransitionAlpha for R, G and B fades the image from and to black over the 0.5
            // s transitions, with alpha left at full.
            spriteBach.Draw(fondoTextura, fullScreen, new Color(TransitionAlpha,TransitionAlpha,TransitionAlpha));
            spriteBach.End();

            base.Draw(gameTime);
        }

        #endregion
    }
}
