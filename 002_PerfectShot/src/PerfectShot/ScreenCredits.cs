/*
 * A credits menu screen that shows a credits image and a B-button Back hint, both faded in and out
 * with TransitionAlpha.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace PerfectShot
{

    /// <summary>
    /// The credits subscreen
    /// </summary>
    internal class ScreenCredits : MenuScreen
    {
        ContentManager content;

        Texture2D creditos;
        Texture2D botonB;

        public ScreenCredits() : base("")
        {
        }

        public override void LoadContent()
        {
            // The ContentManager is created only once, so the textures can be loaded again after
            // UnloadContent frees them.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            creditos = content.Load<Texture2D>("Textures/Creditos");
            botonB = content.Load<Texture2D>("Textures/BotonB");
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        /// <summary>
        /// Event for when a control is selected.
        /// </summary>
        protected override void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
        }

        /// <summary>
        /// All four colour channels are set to TransitionAlpha, so the image darkens and becomes
        /// transparent together during a screen transition.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch batch = ScreenManager.SpriteBatch;
            batch.Begin();
            batch.Draw(creditos, new Vector2(224, 160), new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha, TransitionAlpha));
            
            batch.Draw(botonB, new Vector2(150, 620), null, new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha, TransitionAlpha),
                0, Vector2.Zero, 1, SpriteEffects.None, 1);
            // Color.Orange * TransitionAlpha scales every channel the same way, so the label fades
            // along with the images.
            batch.DrawString(ScreenManager.Font, "Back", new Vector2(190, 620), Color.Orange * TransitionAlpha);
           
            batch.End();
        }
    }
}
