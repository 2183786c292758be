#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace PerfectShot
{
    /// <summary>
    /// pantalla de inicio que espera a que el jugador pulse start.
    /// </summary>
    class PressStart : GameScreen
    {
        #region variables
        ContentManager content;
        Texture2D backgroundTexture;
        float valorAlpha;
        PlayerIndex mandoJugador;
        //tiempo de cambio del alpha
        TimeSpan timeApha = TimeSpan.FromSeconds(0.5);
        //velocidad de cambio de alpha
        float velocidadAlpha = 0.2f;
        #endregion

        #region constructor
        public PressStart()
        {
            valorAlpha = 0;
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }
        #endregion

        #region cargar assets
        public override void LoadContent()
        {
            // The content manager is created once and reused if LoadContent runs again.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            backgroundTexture = content.Load<Texture2D>("Textures/Fondo");
        }
        public override void UnloadContent()
        {
            content.Unload();
        }
        #endregion

        #region Handle Input
        public override void HandleInput(InputState input)
        {

            // Look up inputs for the active player profile.
            if (input.IsMenuSelect(ControllingPlayer, out mandoJugador))
            {
                //introducimos en los parametroos del juego el mando que utilizara el jugador 
                ParametrosJuego.mandoDelJugador = mandoJugador;
                ScreenManager.AddScreen(new MenuJuego(), ParametrosJuego.mandoDelJugador);

                //seleccionamos el storage de guardado de archivos para este jugador
                Game1.SelectStorage();

                // Null when no profile is signed in on that pad.
                ParametrosJuego.signedJugador = Gamer.SignedInGamers[mandoJugador];
                //comprobamos si el jugador esta conectado a xbox live
                if (ParametrosJuego.signedJugador != null)
                {
                    //si el jugador esta logeado, guardamos su gamer tag en el juego
                    if (ParametrosJuego.NombreGamertagJugador == "")
                        ParametrosJuego.NombreGamertagJugador = ParametrosJuego.signedJugador.Gamertag;
                    //si está conectado a live y tiene los privilegios necesarios, le damos libre acceso a sesiones online
                    if (ParametrosJuego.signedJugador.IsSignedInToLive &&
                        ParametrosJuego.signedJugador.Privileges.AllowOnlineSessions)
                        //habilita el multijugador online
                        ParametrosJuego.GamerTagPermitidoP2P = true;
                    else
                        //si no cumple los requisitos el multijugador online no esta activo
                        ParametrosJuego.GamerTagPermitidoP2P = false;
                }
                else
                {
                    //si el jugador no esta conectado a xbox live el multijugador online
                    //no esta activo
                    ParametrosJuego.GamerTagPermitidoP2P = false;
                    if (ParametrosJuego.NombreGamertagJugador == "")
                    {
                        //asignamos el gamertag como Guest
                        ParametrosJuego.NombreGamertagJugador = "Guest";
                    }

                }

            }
            base.HandleInput(input);
        }
        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Passes false for coveredByOtherScreen so this screen keeps updating even while
            // covered by another.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        /// <summary>
        /// hace el render del texto de pantalla
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Draw transitions (e.g. effect when the transitioning screen appears).
            SpriteBatch sprite = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);

            sprite.Begin();

            sprite.Draw(backgroundTexture, fullscreen, new Color(TransitionAlpha,
                TransitionAlpha, TransitionAlpha));

            //si la pantalla esta activa
            if (this.IsActive)
            {
                // Frame time as a fraction of 0.5 s; at 60 fps that is about 0.033, so alpha
                // changes by about 0.0067 per frame.
                float auxAlpha = (float)(gameTime.ElapsedGameTime.TotalMilliseconds / timeApha.TotalMilliseconds);

                //cuenta que va incrementando del alfa del texto
                valorAlpha += auxAlpha * velocidadAlpha;
                //si alpha es superior a 1.0f o inferior a 0f se da la vuelta a la velocidad
                if (valorAlpha > 1.0f || valorAlpha < 0f)
                    velocidadAlpha = -velocidadAlpha;

                //el texto empieza a parpadear por la cuenta del alpha
                sprite.DrawString(ScreenManager.Font, "press start", new Vector2(600, 560),
                    Color.White * valorAlpha);
            }

            sprite.End();
        }



        #endregion
    }
}
