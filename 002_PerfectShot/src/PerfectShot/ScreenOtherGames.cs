/*
 * A menu screen that pages between two promotional images, each with its own description and a
 * next or previous hint. Left, right or select flips valorGames, and Draw picks the image and text
 * from it. Other input still goes on to the MenuScreen handling.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace PerfectShot
{

    /// <summary>
    /// The other games subscreen
    /// </summary>
    internal class ScreenOtherGames : MenuScreen
    {
        ContentManager content;
        Texture2D botonB;
        Texture2D[] games = new Texture2D[2];
        /// <summary>
        /// There are only two pages, so a bool is enough. Flipping it moves to the other page
        /// whichever direction was pressed.
        /// </summary>
        bool valorGames = true; //true = primer juego, false = segundo juego

        public ScreenOtherGames()
            : base("")
        {
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            games[0] = content.Load<Texture2D>("Textures/Publicidad1");
            games[1] = content.Load<Texture2D>("Textures/Publicidad2");
            
            botonB = content.Load<Texture2D>("Textures/BotonB");
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        public override void HandleInput(InputState input)
        {
            // The flip happens before base.HandleInput, so the base handling runs with the page
            // already changed.
            if (input.IsMenuLeft(ControllingPlayer) || input.IsMenuRight(ControllingPlayer) )
            {
                valorGames = !valorGames;
            }
            base.HandleInput(input);
        }

        /// <summary>
        /// Event for when a control is selected.
        /// </summary>
        protected override void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            // Selecting also flips the page, so the select button behaves like next or previous.
            valorGames = !valorGames;
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch batch = ScreenManager.SpriteBatch;
            batch.Begin();
            // Uses the same fade colour as the credits screen, and only the chosen image is drawn.
            batch.Draw(valorGames ?games[0]: games[1], new Vector2(224, 160), 
                new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha, TransitionAlpha));
            batch.Draw(botonB, new Vector2(150, 620), null, new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha, TransitionAlpha),
                0, Vector2.Zero, 1, SpriteEffects.None, 1);
            batch.DrawString(ScreenManager.Font, "Back", new Vector2(190, 620), Color.Orange * TransitionAlpha);

            // On the first page, "next" sits at the right edge; on the second page, "previous"
            // sits at the left edge. This matches the single toggle.
            if (valorGames == true)
            {
                batch.DrawString(ScreenManager.Font, "stack of bricks is a classic in 3D, with more than 60 levels,\none or two players, and four game modes.\nMore than a little game for relaxing.", 
                    new Vector2(220, 550), Color.White * TransitionAlpha);
                batch.DrawString(ScreenManager.Font, "next", new Vector2(1100, 360), Color.Orange * TransitionAlpha);
            }
            else
            {
                batch.DrawString(ScreenManager.Font, "PuzzXXI is a fun game where you have to order the image the right way.\nFor one or two players, distort the image,\nblock,and much more.",
                    new Vector2(220, 550), Color.White * TransitionAlpha);
                batch.DrawString(ScreenManager.Font, "previous", new Vector2(60, 360), Color.Orange * TransitionAlpha);
            }

            batch.End();
        }
    }
}
