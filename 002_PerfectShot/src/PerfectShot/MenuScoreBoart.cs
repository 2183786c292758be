/*
 * Shows a score board with three tables (local, World and Friends), each for two game modes, on a
 * screen that fades in and out over half a second. LoadContent builds a private ContentManager and
 * loads the legend and frame textures, and UnloadContent releases them. HandleInput reads the
 * player's gamepad directly each frame, comparing it with the previous frame's state so that each
 * press acts once. Presses switch the table and the mode, move between ten-row pages and keep the
 * paging fields size and pageIndex in range. Draw reads that state, fills the shared page buffer
 * from ParametrosJuego.mScores for the online tables and draws one row per entry. Leaving the
 * screen saves game data first unless the game runs in trial mode.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DalriNo;
using EasyStorage;
#endregion

namespace PerfectShot
{
    /// <summary>
    /// The score board screen shows the local, world and friends
    /// top score tables for both game modes.
    /// </summary>
    class MenuScoreBoart : MenuScreen
    {
        /// <summary>
        /// Created once in LoadContent and owns every texture this screen loads, so UnloadContent
        /// can release them all with one call.
        /// </summary>
        ContentManager content;
        /// <summary>
        /// Loaded in LoadContent and set back to null in UnloadContent.
        /// </summary>
        Texture2D linea;
        /// <summary>
        /// Previous and current gamepad state. HandleInput acts on a button only when it reads
        /// Pressed now and Released in the previous frame, so a held button fires once.
        /// </summary>
        GamePadState antiguoEstado;
        GamePadState actualEstado;

        /// <summary>
        /// Button glyphs drawn in the legend row next to the action each button triggers.
        /// </summary>
        Texture2D botonX;
        Texture2D botonCruceta;
        Texture2D botonY;
        Texture2D botonA;
        Texture2D botonB;
        Texture2D botonRB;
        Texture2D botonLB;

        /// <summary>
        /// Frame drawn behind the table at the start of every Draw.
        /// </summary>
        Texture2D marcoTexture;
        
        /// <summary>
        /// Table on show. It starts at local, and the shoulder buttons move it through the enum
        /// values, wrapping between local and Friends.
        /// </summary>
        TipoTabla tipoTabla = TipoTabla.local;
        /// <summary>
        /// Ten-slot buffer that the mScores fill calls write one page of online entries into. Draw
        /// reads it for World and Friends, and the X button also fills it.
        /// </summary>
        TopScoreEntry[] page = new TopScoreEntry[10];
        /// <summary>
        /// Zero-based index of the last page, not a page count: 25 entries give (25 - 1) / 10 = 2,
        /// so the pages are 0, 1 and 2.
        /// </summary>
        private int size;
        /// <summary>
        /// Zero-based page on show, always clamped to 0..size after it is changed.
        /// </summary>
        private int pageIndex;
        
        /// <summary>
        /// Row layout. Row i is drawn at y = 210 + i * 24, so the tenth row (i = 9) sits at y =
        /// 426. The columns are offsets from x = 215.
        /// </summary>
        private int posicionYTexto = 210;
        private int posicionXtexto = 215;
        private int separacionVerticalTexto = 24;
        /// <summary>
        /// False selects score list 0 and the label "Normal"; true selects list 1 and the label
        /// "Perfect shot".
        /// </summary>
        private bool modoJuego;

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuScoreBoart()
            : base("")
        {         

            // Half-second fades in both directions. Draw scales the legend's colours by
            // TransitionAlpha so the legend follows these fades.
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }


        /// <summary>
        /// Load graphics content for the screens.
        /// </summary>
        public override void LoadContent()
        {
            // Creating the manager only when it is null lets a second LoadContent reuse the same
            // manager instead of leaving the first one unreleased.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            // Asset paths are relative to the "Content" root given to the manager above.
            linea = content.Load<Texture2D>("Textures/blank");
            botonA = content.Load<Texture2D>("Textures/BotonA");
            botonB = content.Load<Texture2D>("Textures/BotonB");
            botonY = content.Load<Texture2D>("Textures/BotonY");
            botonX = content.Load<Texture2D>("Textures/BotonX");
            botonCruceta = content.Load<Texture2D>("Textures/BotonCruceta");
            botonLB = content.Load<Texture2D>("Textures/BotonRB");
            botonRB = content.Load<Texture2D>("Textures/BotonLB");
            marcoTexture = content.Load<Texture2D>("Textures/Marco");

        }


        /// <summary>
        /// Unload graphics content used by the screens.
        /// </summary>
        public override void UnloadContent()
        {
            linea = null;
            // Releases every texture loaded through this manager, so Draw must not run again until
            // LoadContent has reloaded them.
            content.Unload();
        }


        #endregion

        #region Handle Input
        /// <summary>
        /// Runs on the cancel (Back) action. It saves before handing over to the base cancel
        /// handling, so the save is done before that handling runs.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // The save is skipped in trial mode; the base cancel handling still runs.
            if (!Guide.IsTrialMode)
            {
                // Writes Game1.salvaDatosJuego through Game1.saveDevice, using the same string as
                // both the container name and the file name.
                Game1.saveDevice.Save("Perfect Shooting Training Camp", "Perfect Shooting Training Camp", Game1.salvaDatosJuego);
            }
         
                base.OnCancel(playerIndex);
        }

        /// <summary>
        /// Left empty because the screen has no menu entries to act on, so a selection does
        /// nothing.
        /// </summary>
        protected override void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            
        }

        /// <summary>
        /// Reads the pad chosen in ParametrosJuego.mandoDelJugador on its own instead of through
        /// the InputState argument, then passes the input on to the base menu handling at the end.
        /// </summary>
        public override void HandleInput(InputState input)
        {

            // Shift the state before reading the new one. On the first call the old state is a
            // default GamePadState with every button Released, so a button already held when the
            // screen opens counts as a fresh press.
            antiguoEstado = actualEstado;
            actualEstado = GamePad.GetState(ParametrosJuego.mandoDelJugador);

            // Y toggles the game mode. size is not recomputed here: World gets a new size in the
            // next Draw, while Friends keeps its old size until a shoulder button is pressed
            // again.
            if(actualEstado.Buttons.Y == ButtonState.Pressed && antiguoEstado.Buttons.Y == ButtonState.Released)
            {
                    modoJuego = !modoJuego;
            }
            // X jumps to the signed-in player's own page. It acts only when a player is signed in,
            // the score store exists and the player's privileges allow online sessions.
            if (actualEstado.Buttons.X == ButtonState.Pressed && antiguoEstado.Buttons.X == ButtonState.Released && ParametrosJuego.signedJugador != null && ParametrosJuego.mScores != null && ParametrosJuego.signedJugador.Privileges.AllowOnlineSessions)
            {

                // The lookup uses list 0 whatever modoJuego is set to.
                bool isInTopScoresList = ParametrosJuego.mScores.containsEntryForGamertag(0,
                    ParametrosJuego.signedJugador.Gamertag);

                if (isInTopScoresList == true)
                {
                    // Fills page with the entries around the player's gamertag and stores the page
                    // number the call returns as the current page.
                    pageIndex = ParametrosJuego.mScores.fillPageThatContainsGamertagFromFullList(0, page,
                        ParametrosJuego.signedJugador.Gamertag);
                }
            }

            // RB moves forward through the tables and wraps from Friends back to local. The switch
            // below then works out new paging bounds for the chosen table.
            if (actualEstado.Buttons.RightShoulder == ButtonState.Pressed && antiguoEstado.Buttons.RightShoulder == ButtonState.Released)
            {
                if (tipoTabla != TipoTabla.Friends)
                {
                    tipoTabla += 1;
                }

                else 
                {
                    tipoTabla = TipoTabla.local; 
                }

                switch (tipoTabla)
                {
                  case TipoTabla.World:
                   

                        if (ParametrosJuego.mScores != null)
                        {
                            
                            if (!modoJuego)
                            {
                                // Example: 10 entries give 9 / 10 = 0, one page; 11 give 10 / 10 =
                                // 1, two pages. With 0 entries, -1 / 10 truncates toward zero to
                                // 0, so size never goes negative.
                                size = ParametrosJuego.mScores.getFullListSize(0) - 1;
                            }
                            else
                            {
                                size = ParametrosJuego.mScores.getFullListSize(1) - 1;
                            }
                            size = size / 10;
                            // The current page is kept when it still fits the new table and
                            // clamped when it does not.
                            if (pageIndex > size)
                            pageIndex = size;
                            if (pageIndex < 0)
                            pageIndex = 0;

                        }
                  break;
                  // The local table is not paged: its rows come straight from the local score
                  // lists, and the paging inputs below ignore it.
                  case TipoTabla.local:
                        pageIndex = 0;
                        size = 0;
                  break;
                  case TipoTabla.Friends:

                        // Friends bounds come from the list filtered by the signed-in player.
                        // Without Live sign-in or a score store, size and pageIndex keep their
                        // previous values.
                        if (ParametrosJuego.signedJugador != null && ParametrosJuego.mScores != null && ParametrosJuego.signedJugador.IsSignedInToLive)
                        {

                            if (!modoJuego)
                            {
                                size = ParametrosJuego.mScores.getFilteredListSize(0, ParametrosJuego.signedJugador) - 1;
                            }
                            else
                            {
                                size = ParametrosJuego.mScores.getFilteredListSize(1, ParametrosJuego.signedJugador) - 1;
                            }
                            
                            size = size / 10;

                            if (pageIndex > size)
                                pageIndex = size;
                            if (pageIndex < 0)
                                pageIndex = 0; 

                        }

                  break;
                }
                
            }

            // LB moves backward through the tables and wraps from local to Friends. The switch
            // below repeats the bounds work of the RB branch.
            if (actualEstado.Buttons.LeftShoulder == ButtonState.Pressed)
            {
                if (antiguoEstado.Buttons.LeftShoulder == ButtonState.Released)
                {

                    if (tipoTabla != TipoTabla.local)
                    {
                        tipoTabla -= 1;
                    }

                    else
                    {
                        tipoTabla = TipoTabla.Friends;
                    }
                    switch (tipoTabla)
                    {
                        case TipoTabla.World:


                            // World bounds, computed as in the RB branch: entries minus one,
                            // divided by ten, with pageIndex clamped into 0..size.
                            if (ParametrosJuego.mScores != null)
                            {
                               if (!modoJuego)
                                {
                                    size = ParametrosJuego.mScores.getFullListSize(0) - 1;
                                }
                               else
                                {
                                    size = ParametrosJuego.mScores.getFullListSize(1) - 1;
                                }
                                size = size / 10;
                                if (pageIndex > size)
                                    pageIndex = size;
                                if (pageIndex < 0)
                                    pageIndex = 0;
                            }
                            break;
                        case TipoTabla.local:
                            pageIndex = 0;
                            size = 0;
                            break;
                        case TipoTabla.Friends:

                            // Friends bounds from the filtered list, computed only while the
                            // player is signed in to Live.
                            if (ParametrosJuego.signedJugador != null && ParametrosJuego.mScores != null && ParametrosJuego.signedJugador.IsSignedInToLive)
                            {
                                if (!modoJuego)
                                {
                                    size = ParametrosJuego.mScores.getFilteredListSize(0, ParametrosJuego.signedJugador) - 1;
                                }
                                else
                                {
                                    size = ParametrosJuego.mScores.getFilteredListSize(1, ParametrosJuego.signedJugador) - 1;
                                }
                                size = size / 10;

                                if (pageIndex > size)
                                    pageIndex = size;
                                if (pageIndex < 0)
                                    pageIndex = 0;

                            }

                            break;
                    }

                }

            }
            // D-pad down moves to the next page, stopping at size. Paging needs a score store and
            // a table other than local.
            if (actualEstado.DPad.Down == ButtonState.Pressed)
            {
                if (antiguoEstado.DPad.Down == ButtonState.Released)
                {
                    if (ParametrosJuego.mScores != null && tipoTabla != TipoTabla.local)
                    {
                        pageIndex++;
                        if (pageIndex > size)
                            pageIndex = size;
                    }
                }
            }

            // Pushing the left stick up also moves to the next page. It acts only when the
            // previous Y reading was exactly 0, so the stick must come back to rest before it
            // pages again.
            if (actualEstado.ThumbSticks.Left.Y > 0)
            {
                if (antiguoEstado.ThumbSticks.Left.Y == 0)
                {
                    if (ParametrosJuego.mScores != null && tipoTabla != TipoTabla.local)
                    {
                        pageIndex++;
                        if (pageIndex > size)
                            pageIndex = size;
                    }
                }
            }

            // D-pad up moves to the previous page, stopping at 0.
            if (actualEstado.DPad.Up == ButtonState.Pressed)
            {
                if (antiguoEstado.DPad.Up == ButtonState.Released)
                {
                    if (ParametrosJuego.mScores != null && tipoTabla != TipoTabla.local)
                    {
                        pageIndex--;
                        if (pageIndex < 0)
                            pageIndex = 0;
                    }
                }
            }

            // Pulling the left stick down moves to the previous page, with the same return-to-zero
            // rule as the upward push.
            if (actualEstado.ThumbSticks.Left.Y < 0)
            {
                if (antiguoEstado.ThumbSticks.Left.Y == 0)
                {
                    if (ParametrosJuego.mScores != null && tipoTabla != TipoTabla.local)
                    {
                        pageIndex--;
                        if (pageIndex < 0)
                            pageIndex = 0;
                    }
                }
            }


            // Runs after the custom handling so the base menu still processes the cancel input.
            base.HandleInput(input);
        }
        #endregion

        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {

            // Draws inside one default SpriteBatch.Begin/End pair: frame, legend, the table and
            // mode headings, then the rows of the table on show.
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            spriteBatch.Begin();

            // The frame is drawn first so the legend and rows drawn later appear on top of it.
            spriteBatch.Draw(marcoTexture, new Rectangle(0, 0, 1120, 480), Color.White);
            // Legend glyphs and labels are tinted with TransitionAlpha so they fade along with the
            // screen, while the headings and rows are drawn in plain white.
            spriteBatch.Draw(botonB, new Vector2(100, 620), null, new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha, TransitionAlpha), 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            spriteBatch.DrawString(ScreenManager.Font, "Back", new Vector2(140, 620), Color.Orange * TransitionAlpha);

            spriteBatch.Draw(botonX, new Vector2(100, 480), null, new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha, TransitionAlpha), 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            spriteBatch.DrawString(ScreenManager.Font, "My ranking", new Vector2(140, 480), Color.Orange * TransitionAlpha);

            spriteBatch.Draw(botonRB, new Vector2(330, 480), null, new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha, TransitionAlpha), 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            spriteBatch.Draw(botonLB, new Vector2(398, 480), null, new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha, TransitionAlpha), 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            spriteBatch.DrawString(ScreenManager.Font, "Score type", new Vector2(468, 480), Color.Orange * TransitionAlpha);

            spriteBatch.Draw(botonY, new Vector2(658, 480), null, new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha, TransitionAlpha), 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            spriteBatch.DrawString(ScreenManager.Font, "game mode", new Vector2(698, 480), Color.Orange * TransitionAlpha);

            spriteBatch.Draw(botonCruceta, new Vector2(875, 464), null, new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha, TransitionAlpha), 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            spriteBatch.DrawString(ScreenManager.Font, "Page", new Vector2(952, 480), Color.Orange * TransitionAlpha);
            spriteBatch.DrawString(ScreenManager.Font, "<", new Vector2(1017, 480), Color.Orange * TransitionAlpha);
            // Both numbers are zero-based, so the third of three pages reads "2/2>".
            spriteBatch.DrawString(ScreenManager.Font, pageIndex.ToString() + "/" + size.ToString() + ">", new Vector2(1030, 480), Color.Orange * TransitionAlpha);
           
            // Prints the enum value's name as the table heading.
            spriteBatch.DrawString(ScreenManager.Font, tipoTabla.ToString(), new Vector2(235, 176), Color.White);

            if (!modoJuego)
            {
                spriteBatch.DrawString(ScreenManager.Font, "Normal", new Vector2(385, 176), Color.White);
            }
            else
            {
                spriteBatch.DrawString(ScreenManager.Font, "Perfect shot", new Vector2(360, 176), Color.White);
            }

            switch (tipoTabla)
            {
                case TipoTabla.local:
                    
                    if (!modoJuego)
                    {
                        // Local rows come from ParametrosJuego.ScoreLocal, and the rank is the
                        // list position plus one, so the list's own order sets the ranking.
                        for (int i = 0; i < ParametrosJuego.ScoreLocal.Count; i++)
                        {
                            int NumeroPosicion = i + 1;
                            // Row y grows by 24 per entry, e.g. the third entry (i = 2) goes at y
                            // = 258.
                            spriteBatch.DrawString(ScreenManager.Font, NumeroPosicion.ToString(), new Vector2(posicionXtexto, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            spriteBatch.DrawString(ScreenManager.Font, ParametrosJuego.ScoreLocal[i].nombre, new Vector2(posicionXtexto + 78, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            spriteBatch.DrawString(ScreenManager.Font, ParametrosJuego.ScoreLocal[i].puntuacion.ToString(), new Vector2(posicionXtexto + 498, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            // Round and level share one column as "round/level".
                            spriteBatch.DrawString(ScreenManager.Font, ParametrosJuego.ScoreLocal[i].ronda.ToString() + "/" + ParametrosJuego.ScoreLocal[i].level.ToString(), new Vector2(posicionXtexto + 651, posicionYTexto + (i * separacionVerticalTexto)), Color.White);

                            // The weapon column prints a label for codes 0 to 3; any other code
                            // leaves the column blank.
                            if (ParametrosJuego.ScoreLocal[i].arma == 0)
                            {
                                spriteBatch.DrawString(ScreenManager.Font, "m40a3", new Vector2(posicionXtexto + 784, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            }

                            if (ParametrosJuego.ScoreLocal[i].arma == 1)
                            {
                                spriteBatch.DrawString(ScreenManager.Font, "gol", new Vector2(posicionXtexto + 784, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            }

                            if (ParametrosJuego.ScoreLocal[i].arma == 2)
                            {
                                spriteBatch.DrawString(ScreenManager.Font, "sv98", new Vector2(posicionXtexto + 784, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            }

                            if (ParametrosJuego.ScoreLocal[i].arma == 3)
                            {
                                spriteBatch.DrawString(ScreenManager.Font, "m82a1", new Vector2(posicionXtexto + 784, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            }
                            
                        }
                    }
                    else
                    {
                        // The same row layout, drawn from the Perfect shot local list.
                        for (int i = 0; i < ParametrosJuego.ScoreLocalPerfecShot.Count; i++)
                        {
                            int NumeroPosicion = i + 1;
                            spriteBatch.DrawString(ScreenManager.Font, NumeroPosicion.ToString(), new Vector2(posicionXtexto, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            spriteBatch.DrawString(ScreenManager.Font, ParametrosJuego.ScoreLocalPerfecShot[i].nombre, new Vector2(posicionXtexto + 78, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            spriteBatch.DrawString(ScreenManager.Font, ParametrosJuego.ScoreLocalPerfecShot[i].puntuacion.ToString(), new Vector2(posicionXtexto + 498, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            spriteBatch.DrawString(ScreenManager.Font, ParametrosJuego.ScoreLocalPerfecShot[i].ronda.ToString() + "/" + ParametrosJuego.ScoreLocalPerfecShot[i].level.ToString(), new Vector2(posicionXtexto + 651, posicionYTexto + (i * separacionVerticalTexto)), Color.White);

                            if (ParametrosJuego.ScoreLocalPerfecShot[i].arma == 0)
                            {
                                spriteBatch.DrawString(ScreenManager.Font, "m40a3", new Vector2(posicionXtexto + 784, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            }

                            if (ParametrosJuego.ScoreLocalPerfecShot[i].arma == 1)
                            {
                                spriteBatch.DrawString(ScreenManager.Font, "gol", new Vector2(posicionXtexto + 784, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            }

                            if (ParametrosJuego.ScoreLocalPerfecShot[i].arma == 2)
                            {
                                spriteBatch.DrawString(ScreenManager.Font, "sv98", new Vector2(posicionXtexto + 784, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            }

                            if (ParametrosJuego.ScoreLocalPerfecShot[i].arma == 3)
                            {
                                spriteBatch.DrawString(ScreenManager.Font, "m82a1", new Vector2(posicionXtexto + 784, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            }

                        }
                    }

                break;
                case TipoTabla.World:

                    // World recomputes size and clamps pageIndex on every frame, so a mode change
                    // from Y takes effect here without another shoulder press.
                    if (ParametrosJuego.mScores != null)
                    {
                        if (!modoJuego)
                        {
                            size = ParametrosJuego.mScores.getFullListSize(0) - 1;
                            size = size / 10;

                            if (pageIndex > size)
                                pageIndex = size;
                            if (pageIndex < 0)
                                pageIndex = 0;

                            // Refills page for the current page of list 0 on every frame, so the
                            // rows follow the data in the score store.
                            ParametrosJuego.mScores.fillPageFromFullList(0, pageIndex, page);
                        }
                        else
                        {
                            size = ParametrosJuego.mScores.getFullListSize(1) - 1;
                            size = size / 10;

                            if (pageIndex > size)
                                pageIndex = size;
                            if (pageIndex < 0)
                                pageIndex = 0;

                            // Same refill from list 1 when Perfect shot mode is selected.
                            ParametrosJuego.mScores.fillPageFromFullList(1, pageIndex, page);
                        }
                       
                        // Walks all ten slots and skips any slot the fill left null, so a short
                        // last page draws only its real rows.
                        for (int i = 0; i < page.Length; i++)
                        {

                            if (page[i] != null)
                            {
                                // Shows the rank stored when the page was last filled, not the
                                // slot index.
                                spriteBatch.DrawString(ScreenManager.Font, page[i].RankAtLastPageFill.ToString(), new Vector2(posicionXtexto, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            }

                            if (page[i] != null)
                            {
                                spriteBatch.DrawString(ScreenManager.Font, page[i].Gamertag, new Vector2(posicionXtexto + 78, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            }

                            if (page[i] != null)
                            {
                                spriteBatch.DrawString(ScreenManager.Font, page[i].Score.ToString(), new Vector2(posicionXtexto + 498, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            }

                            if (page[i] != null)
                            {
                                spriteBatch.DrawString(ScreenManager.Font, page[i].Ronda.ToString() + "/" + page[i].Level.ToString(), new Vector2(posicionXtexto + 651, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            }

                           

                            // Weapon codes map to the same labels as the local table; the null
                            // check comes first because && stops before reading Arma on an empty
                            // slot.
                            if (page[i] != null && page[i].Arma == 0)
                            {
                                spriteBatch.DrawString(ScreenManager.Font, "m40a3", new Vector2(posicionXtexto + 784, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            }

                            if (page[i] != null && page[i].Arma == 1)
                            {
                                spriteBatch.DrawString(ScreenManager.Font, "gol", new Vector2(posicionXtexto + 784, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            }

                            if (page[i] != null && page[i].Arma == 2)
                            {
                                spriteBatch.DrawString(ScreenManager.Font, "sv98", new Vector2(posicionXtexto + 784, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            }

                            if (page[i] != null && page[i].Arma == 3)
                            {
                                spriteBatch.DrawString(ScreenManager.Font, "m82a1", new Vector2(posicionXtexto + 784, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            }

                            
                        }
                    }
                break;
                case TipoTabla.Friends:

                // Friends is drawn only while the player is signed in to Live and a score store
                // exists; otherwise only the frame, legend and headings appear.
                if(ParametrosJuego.signedJugador != null && ParametrosJuego.mScores != null && ParametrosJuego.signedJugador.IsSignedInToLive)
                    {
                        // Unlike World, this branch does not recompute size, so pageIndex is used
                        // as clamped by the last shoulder press or page step.
                        if (!modoJuego)
                        {
                            // Fills page from the list filtered by the signed-in player for the
                            // chosen mode.
                            ParametrosJuego.mScores.fillPageFromFilteredList(0, pageIndex, page, ParametrosJuego.signedJugador);
                        }
                        else
                        {
                            ParametrosJuego.mScores.fillPageFromFilteredList(1, pageIndex, page, ParametrosJuego.signedJugador);
                        }

                        // Same row layout and null-slot skipping as the World table.
                        for (int i = 0; i < page.Length; i++)
                        {

                            if (page[i] != null)
                            {
                                // Shows the rank stored when the page was last filled, not the
                                // slot index.
                                spriteBatch.DrawString(ScreenManager.Font, page[i].RankAtLastPageFill.ToString(), new Vector2(posicionXtexto, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            }

                            if (page[i] != null)
                            {
                                spriteBatch.DrawString(ScreenManager.Font, page[i].Gamertag, new Vector2(posicionXtexto + 78, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            }

                            if (page[i] != null)
                            {
                                spriteBatch.DrawString(ScreenManager.Font, page[i].Score.ToString(), new Vector2(posicionXtexto + 498, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            }

                            if (page[i] != null)
                            {
                                spriteBatch.DrawString(ScreenManager.Font, page[i].Ronda.ToString() + "/" + page[i].Level.ToString(), new Vector2(posicionXtexto + 651, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            }



                            // Weapon codes map to the same labels as the other tables; an empty
                            // slot is skipped before Arma is read.
                            if (page[i] != null && page[i].Arma == 0)
                            {
                                spriteBatch.DrawString(ScreenManager.Font, "m40a3", new Vector2(posicionXtexto + 784, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            }

                            if (page[i] != null && page[i].Arma == 1)
                            {
                                spriteBatch.DrawString(ScreenManager.Font, "gol", new Vector2(posicionXtexto + 784, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            }

                            if (page[i] != null && page[i].Arma == 2)
                            {
                                spriteBatch.DrawString(ScreenManager.Font, "sv98", new Vector2(posicionXtexto + 784, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            }

                            if (page[i] != null && page[i].Arma == 3)
                            {
                                spriteBatch.DrawString(ScreenManager.Font, "m82a1", new Vector2(posicionXtexto + 784, posicionYTexto + (i * separacionVerticalTexto)), Color.White);
                            }


                        }
                    }
                    
                break;
            }
            // Closes the batch opened at the start of Draw, so every sprite and string above is
            // submitted in one batch.
            spriteBatch.End();
        }

    }
}
