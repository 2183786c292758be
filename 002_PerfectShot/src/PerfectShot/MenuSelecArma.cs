/*
 * Shows a carousel for choosing the player's rifle. The chosen weapon is drawn large in the
 * middle, with its neighbours at half size on either side, a padlock over it when it is locked and
 * a block of stats text underneath. Left and right move a cursor through the four weapons.
 * Confirming an unlocked weapon stores its type in ValoresArma.armaActualJugador and starts a new
 * PerfectShotGame through the loading screen. The weapon art comes from a private content manager
 * that LoadContent fills and UnloadContent releases.
 */
#region Using Statements

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Content;

#endregion

namespace PerfectShot
{
    class MenuSelecArma : MenuScreen
    {
        ContentManager content;
        private Texture2D candado;
        private Texture2D botonA;
        private Texture2D botonB;
        /// <summary>
        /// Indexed by weapon number: 0 m40a3, 1 gol, 2 sv98, 3 m82a1, the same numbering that
        /// OnSelectEntry and Draw switch on.
        /// </summary>
        private Texture2D[] armas = new Texture2D[4];
        /// <summary>
        /// Maps cursor slots to weapon numbers; the -1 at each end is a sentinel, so Draw can read
        /// the slot on either side of indiceActual without leaving the array.
        /// </summary>
        int[] indiceSeleccion = { -1, 0, 1, 2, 3, -1 };
        /// <summary>
        /// Cursor slot, kept between 1 and 4 by HandleInput; it starts on slot 1, which is weapon 0
        /// (m40a3).
        /// </summary>
        int indiceActual = 1;

        /// <summary>
        /// The base menu gets an empty title, and the 0.5 s transitions drive TransitionAlpha,
        /// which fades every sprite and string in Draw.
        /// </summary>
        public MenuSelecArma() : base("")
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            // Create our own content manager, to reload by hand without the rest.
            if (content == null)
            {
                // The manager is created only once, so a repeat call to LoadContent reuses it.
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }

            armas[1] = content.Load<Texture2D>("Scenes/Models/riflegol");
            armas[0] = content.Load<Texture2D>("Scenes/Models/riflem40a3");
            armas[3] = content.Load<Texture2D>("Scenes/Models/riflem82a1");
            armas[2] = content.Load<Texture2D>("Scenes/Models/riflesv98");

            candado = content.Load<Texture2D>("Scenes/Models/candado");

            botonA = content.Load<Texture2D>("Textures/BotonA");
            botonB = content.Load<Texture2D>("Textures/BotonB");
        }

        public override void UnloadContent()
        {
            //Free the content.
            candado = null;
            armas = null;
            content.Unload();
        }

        protected override void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {

            //Comprobar que el arma no este bloqueada
            if (ParametrosJuego.armasBloqueadas[indiceSeleccion[indiceActual]] == 0)
            {
                //Selecionar el arma
                switch (indiceSeleccion[indiceActual])
                {
                    case 0:
                        ValoresArma.armaActualJugador = tiposDeArmas.m40a3;
                        break;
                    case 1:
                        ValoresArma.armaActualJugador = tiposDeArmas.gol;
                        break;
                    case 2:
                        ValoresArma.armaActualJugador = tiposDeArmas.sv98;
                        break;
                    case 3:
                        ValoresArma.armaActualJugador = tiposDeArmas.m82a1;
                        break;
                }

                // The weapon type is stored before the new game is created, and the screen
                // manager's game, service, content and graphics objects are passed to it.
                LoadingScreen.Load(ScreenManager, true, playerIndex, new PerfectShotGame(ScreenManager._game,ScreenManager._service
                    ,ScreenManager._content,ScreenManager._graphics));
            }
        }

        public override void HandleInput(InputState input)
        {

            // Movement past either end is clamped, not wrapped: from slot 1 left stays on 1, and
            // from slot 4 right stays on 4.
            if (input.IsMenuLeft(ControllingPlayer))
            {
                indiceActual -= 1;
                if (indiceActual < 1) indiceActual = 1;
            }

            if (input.IsMenuRight(ControllingPlayer))
            {
                indiceActual += 1;
                if (indiceActual > 4) indiceActual = 4;
            }
            // Any other input is passed on to the base menu screen.
            base.HandleInput(input);
        }

        public override void Draw(GameTime gameTime)
        {
            
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            spriteBatch.Begin();

            // This draw and every later one use TransitionAlpha in all four colour channels, so
            // the whole screen fades in and out with the transition.
            spriteBatch.Draw(botonA, new Vector2(150f, 620f), null, new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha, TransitionAlpha), 0,
            Vector2.Zero, 1, SpriteEffects.None, 1);

            spriteBatch.DrawString(ScreenManager.Font, "select", new Vector2(190f, 620f), new Color(TransitionAlpha,
                TransitionAlpha, TransitionAlpha, TransitionAlpha));
            
            // The left neighbour is slot indiceActual - 1. At slot 1 this is slot 0, the -1
            // sentinel, so nothing is drawn on the left.
            if (indiceSeleccion[indiceActual - 1] != -1)
            {
                // Neighbours are drawn at half scale, and x = -192 places part of the left one
                // past the left edge of the viewport.
                spriteBatch.Draw(armas[indiceSeleccion[indiceActual - 1]], new Vector2(-192f, 256f), null, new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha, TransitionAlpha), 0,
                Vector2.Zero, 0.5f, SpriteEffects.None, 1);
            }
            //Cambio de pieza central
            spriteBatch.Draw(armas[indiceSeleccion[indiceActual]], new Vector2(224f, 160f), null, new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha, TransitionAlpha), 0,
            Vector2.Zero, 1, SpriteEffects.None, 1);

            // At slot 4 this reads slot 5, the sentinel, so the right side stays empty.
            if (indiceSeleccion[indiceActual + 1] != -1)
            {
                spriteBatch.Draw(armas[indiceSeleccion[indiceActual + 1]], new Vector2(1056f, 256f), null, new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha, TransitionAlpha), 0,
                Vector2.Zero, 0.5f, SpriteEffects.None, 1);
            }

            //Comprobar si es un arma disponible
            if (ParametrosJuego.armasBloqueadas[indiceSeleccion[indiceActual]] == 1)
            {
                // The padlock uses the same position and scale as the centre weapon and is drawn
                // after it, so with the default deferred SpriteBatch it appears on top.
                spriteBatch.Draw(candado, new Vector2(224f, 160f), null, new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha, TransitionAlpha), 0,
                Vector2.Zero, 1, SpriteEffects.None, 1);
            }

            // The stats text switches on the weapon number, not the cursor slot, so it matches the
            // textures loaded into armas.
            switch (indiceSeleccion[indiceActual])
            {
                case 2:
                    spriteBatch.DrawString(ScreenManager.Font, "weapon sv98", new Vector2(300f, 550f), new Color(TransitionAlpha,
                        TransitionAlpha, TransitionAlpha, TransitionAlpha));
                    spriteBatch.DrawString(ScreenManager.Font, "Place of Origin Russian", new Vector2(300f, 580f), new Color(TransitionAlpha,
                        TransitionAlpha, TransitionAlpha, TransitionAlpha));
                    spriteBatch.DrawString(ScreenManager.Font, "Feed system 10 rounds", new Vector2(700f, 550f), new Color(TransitionAlpha,
                        TransitionAlpha, TransitionAlpha, TransitionAlpha));
                    spriteBatch.DrawString(ScreenManager.Font, "Effective range 600 m", new Vector2(700f, 580f), new Color(TransitionAlpha,
                        TransitionAlpha, TransitionAlpha, TransitionAlpha));
                    break;
                case 1:
                    spriteBatch.DrawString(ScreenManager.Font, "weapon gol", new Vector2(300f, 550f), new Color(TransitionAlpha,
                        TransitionAlpha, TransitionAlpha, TransitionAlpha));
                    spriteBatch.DrawString(ScreenManager.Font, "Place of Origin germany", new Vector2(300f, 580f), new Color(TransitionAlpha,
                        TransitionAlpha, TransitionAlpha, TransitionAlpha));
                    spriteBatch.DrawString(ScreenManager.Font, "Feed system 5 rounds", new Vector2(700f, 550f), new Color(TransitionAlpha,
                        TransitionAlpha, TransitionAlpha, TransitionAlpha));
                    spriteBatch.DrawString(ScreenManager.Font, "Effective range 1500 m", new Vector2(700f, 580f), new Color(TransitionAlpha,
                        TransitionAlpha, TransitionAlpha, TransitionAlpha));
                    break;
                case 0:
                    spriteBatch.DrawString(ScreenManager.Font, "weapon m40a3", new Vector2(300f, 550f), new Color(TransitionAlpha,
                        TransitionAlpha, TransitionAlpha, TransitionAlpha));
                    spriteBatch.DrawString(ScreenManager.Font, "Place of Origin united states", new Vector2(300f, 580f), new Color(TransitionAlpha,
                        TransitionAlpha, TransitionAlpha, TransitionAlpha));
                    spriteBatch.DrawString(ScreenManager.Font, "Feed system 5 rounds", new Vector2(700f, 550f), new Color(TransitionAlpha,
                        TransitionAlpha, TransitionAlpha, TransitionAlpha));
                    spriteBatch.DrawString(ScreenManager.Font, "Effective range 1000 m", new Vector2(700f, 580f), new Color(TransitionAlpha,
                        TransitionAlpha, TransitionAlpha, TransitionAlpha));
                    break;
                case 3:
                    spriteBatch.DrawString(ScreenManager.Font, "weapon m82a1", new Vector2(300f, 550f), new Color(TransitionAlpha,
                        TransitionAlpha, TransitionAlpha, TransitionAlpha));
                    spriteBatch.DrawString(ScreenManager.Font, "Place of Origin united states", new Vector2(300f, 580f), new Color(TransitionAlpha,
                        TransitionAlpha, TransitionAlpha, TransitionAlpha));
                    spriteBatch.DrawString(ScreenManager.Font, "Feed system 10 rounds", new Vector2(700f, 550f), new Color(TransitionAlpha,
                        TransitionAlpha, TransitionAlpha, TransitionAlpha));
                    spriteBatch.DrawString(ScreenManager.Font, "Effective range 1800 m", new Vector2(700f, 580f), new Color(TransitionAlpha,
                        TransitionAlpha, TransitionAlpha, TransitionAlpha));
                    break;
            }

            

            // Ends the batch opened above and submits all the sprites and strings queued since
            // Begin.
            spriteBatch.End();
        }
    }
}
