/*
 * Shows a dialog at the end of trial mode that offers to buy the game, with a button picture
 * beside each choice. Pressing A opens the marketplace for a gamer signed in to Live, or shows an
 * error box otherwise. Cancelling in trial mode reloads PressStart and MenuJuego. If the game is
 * no longer in trial mode, the screen closes itself on its next input pass.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace PerfectShot
{
    class PruebaJuegoTerminado : MenuScreen
    {
        ContentManager content;
        private Texture2D Box;
        private Texture2D botonA;
        private Texture2D botonB;

        /// <summary>
        /// The empty title and the empty OnSelectEntry leave MenuScreen with nothing of its own to
        /// show; input and drawing are handled here.
        /// </summary>
        public PruebaJuegoTerminado()
            : base("")
        {
            this.TransitionOnTime = TimeSpan.FromSeconds(0.5);
            this.TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
            botonB = content.Load<Texture2D>("Textures/BotonB");
            botonA = content.Load<Texture2D>("Textures/BotonA");
            Box = content.Load<Texture2D>("Textures/blank");
        }

        protected override void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
        }

        /// <summary>
        /// In trial mode, cancelling clears the end-of-demo message flag and loads PressStart and
        /// MenuJuego through LoadingScreen. The base cancel runs in both cases.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            if (Guide.IsTrialMode)
            {
                ParametrosJuego.mensajeCompraFinalDemo = false;
                LoadingScreen.Load(this.ScreenManager, false, null, new PressStart(), new MenuJuego());
            }
            base.OnCancel(playerIndex);
        }

        public override void HandleInput(InputState input)
        {
            // Once the game is no longer a trial, the flag is cleared and the screen starts to
            // exit. The rest of HandleInput still runs in this same call.
            if (!Guide.IsTrialMode)
            {
                ParametrosJuego.mensajeCompraFinalDemo = false;
                base.ExitScreen();
            }
            // The out argument stores the pressing controller in ParametrosJuego.mandoDelJugador,
            // which then picks the signed-in gamer and becomes the target for the Guide calls.
            if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out ParametrosJuego.mandoDelJugador))
            {
                ParametrosJuego.signedJugador =
                    Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ParametrosJuego.mandoDelJugador];
                if (!Guide.IsVisible)
                {
                    // A missing gamer and a gamer who is not on Live get the same message box.
                    // Only a Live-enabled gamer sets realizarCompra and opens the marketplace.
                    if (ParametrosJuego.signedJugador != null)
                    {
                        if (ParametrosJuego.signedJugador.IsSignedInToLive)
                        {
                            ParametrosJuego.realizarCompra = true;
                            Guide.ShowMarketplace(ParametrosJuego.mandoDelJugador);
                        }
                        else
                        {
                            // The message box is asynchronous, and FinMensage completes it when
                            // the player closes it.
                            Guide.BeginShowMessageBox(ParametrosJuego.mandoDelJugador, "Error", "You must sign in with live enabled account",
                                new[] { "OK" }, 0, MessageBoxIcon.Warning, this.FinMensage, null);
                        }
                    }
                    else
                    {
                        Guide.BeginShowMessageBox(ParametrosJuego.mandoDelJugador, "Error", "You must sign in with live enabled account",
                                new[] { "OK" }, 0, MessageBoxIcon.Warning, this.FinMensage, null);
                    }
                }
            }

            // Pressing B does nothing here, although the call still overwrites mandoDelJugador.
            if (input.IsNewButtonPress(Buttons.B, this.ControllingPlayer, out ParametrosJuego.mandoDelJugador))
            {
            }
            base.HandleInput(input);
        }

        private void FinMensage(IAsyncResult result)
        {
            Guide.EndShowMessageBox(result);
        }

        // Draw para la compra
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;
            Viewport viewport = this.ScreenManager.GraphicsDevice.Viewport;
            spriteBatch.Begin();
            // A gray 400×300 box with a black 380×280 box inset by 10 pixels gives a thin frame.
            // All positions are fixed pixel coordinates and do not scale with the viewport.
            spriteBatch.Draw(this.Box, new Rectangle(440, 210, 400, 300), Color.Gray);
            spriteBatch.Draw(this.Box, new Rectangle(450, 220, 380, 280), Color.Black);
            spriteBatch.DrawString(this.ScreenManager.Font, "trial mode is finished.\n Buy the Game?", new Vector2(480,240), Color.White);
            spriteBatch.Draw(this.botonB, new Vector2(690,450), null, new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha, TransitionAlpha),   0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            spriteBatch.DrawString(this.ScreenManager.Font, "Cancel", new Vector2(730, 450), Color.Orange * TransitionAlpha);
            spriteBatch.Draw(this.botonA, new Vector2(460, 450), null, new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha, TransitionAlpha), 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            spriteBatch.DrawString(this.ScreenManager.Font, "buy", new Vector2(500, 450), Color.Orange * TransitionAlpha);
            spriteBatch.End();
        }
    }
}
