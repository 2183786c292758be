/*
 * Options menu screen that lists sound, controls, invert-axis and P2P-score entries and keeps two
 * on/off settings in step with the shared ParametrosJuego values. The constructor copies the
 * current settings into valorEje and valorP2P. Left or right input flips a local value and writes
 * it straight back to ParametrosJuego, so the game sees the change at once. Selecting the axis
 * entry does the same. Draw reads the same two fields to show yes or no beside each entry, or it
 * shows the controls image when that entry is highlighted. Leaving the menu may stop the score
 * sync manager, and unloading saves the game data outside trial mode.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;

namespace PerfectShot
{
    class MenuOptions: MenuScreen
    {

        /// <summary>
        /// Created on the first LoadContent and released in UnloadContent, so the two textures
        /// exist only while this screen is loaded.
        /// </summary>
        ContentManager content;
        Texture2D botonB;
        Texture2D controlesTexture;

        /// <summary>
        /// Local copies of ParametrosJuego.movimientoInvertido and compartirPuntuaciones. The
        /// constructor overwrites both, so the true initializer on valorP2P is never what gets
        /// shown.
        /// </summary>
        bool valorEje;
        bool valorP2P = true;


        public MenuOptions() : base(String.Empty)
        {
         

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);          

            MenuEntry soundMenuEntry = new MenuEntry("Sound");
            MenuEntry controlesMenuEntry = new MenuEntry("Controls");
            MenuEntry ejeMenuEntry = new MenuEntry("invert axis");
            MenuEntry CompartiP2PMenuEntry = new MenuEntry("P2P scores");


            soundMenuEntry.Selected += SoundSelect;
            ejeMenuEntry.Selected += ejeSelect;
            controlesMenuEntry.Selected += ControlesSelect;
            CompartiP2PMenuEntry.Selected += CompartiP2PSelect;

            MenuEntries.Add(soundMenuEntry);
            MenuEntries.Add(controlesMenuEntry);
            MenuEntries.Add(ejeMenuEntry);
            MenuEntries.Add(CompartiP2PMenuEntry);

            // Start from the stored settings so the yes/no labels match the current values rather
            // than the field defaults.
            this.valorEje = ParametrosJuego.movimientoInvertido;
            this.valorP2P = ParametrosJuego.compartirPuntuaciones;

        }

        /// <summary>
        /// Load graphics content for the menu.
        /// </summary>
        public override void LoadContent()
        {
            // Reuse an existing manager if LoadContent runs again.
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
            
            botonB = content.Load<Texture2D>("Textures/BotonB");

            controlesTexture = content.Load<Texture2D>("Textures/Controles");

            base.LoadContent();
        }

        /// <summary>
        /// Unload graphics content used by the menu.
        /// </summary>
        public override void UnloadContent()
        {
            // UnloadContent expects LoadContent to have created content. Outside trial mode,
            // settings changed on this screen are saved through the storage device before the
            // textures are released.
            if (!Guide.IsTrialMode)
            {
                // Guardar datos usuario
                EasyStorage.FileAction salvarDatos = new EasyStorage.FileAction(Game1.salvaDatosJuego);

                Game1.saveDevice.Save("Perfect Shooting Training Camp", "Perfect Shooting Training Camp", salvarDatos);
            }

            content.Unload();
        }


        void ControlesSelect(object sender, PlayerIndexEventArgs e)
        {
           
        }

        void CompartiP2PSelect(object sender, PlayerIndexEventArgs e)
        {

        }

        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // When score sharing is off, the sync manager is stopped on leaving. The isStopping
            // and Enabled checks avoid a second stop call while one is in progress or a call on a
            // disabled manager.
            if (ParametrosJuego.compartirPuntuaciones == false && ParametrosJuego.mSyncManager.isStopping() == false && ParametrosJuego.mSyncManager.Enabled == true)
            {
                ParametrosJuego.mSyncManager.stop(null, false);
            }


            base.OnCancel(playerIndex);
        }
        
        void SoundSelect(object sender, PlayerIndexEventArgs e)
        {
            
            ScreenManager.AddScreen(new ScreenSound(),e.PlayerIndex);
        }

        void ejeSelect(object sender, PlayerIndexEventArgs e)
        {
            // Same toggle that left or right input performs in HandleInput.
            this.valorEje = !this.valorEje;
            ParametrosJuego.movimientoInvertido = this.valorEje;
        }


        public override void HandleInput(InputState input)
        {


            // menuActivo is compared with the entry labels, so these strings must stay identical
            // to the MenuEntry texts in the constructor. Either direction flips the value, because
            // there are only two states.
            if (menuActivo == "invert axis")
            {
                if (input.IsMenuLeft(ControllingPlayer) || input.IsMenuRight(ControllingPlayer))
                {
                    this.valorEje = !this.valorEje;
                    ParametrosJuego.movimientoInvertido = this.valorEje;
                }
            }


            // For example, if valorP2P is true, pressing right sets it and
            // ParametrosJuego.compartirPuntuaciones to false. The sync stop then happens only in
            // OnCancel.
            if (menuActivo == "P2P scores")
            {
                if (input.IsMenuLeft(ControllingPlayer) || input.IsMenuRight(ControllingPlayer))
                {
                    this.valorP2P = !this.valorP2P;


                    ParametrosJuego.compartirPuntuaciones = this.valorP2P;
                }
            }

            // The toggles are applied first, then the base menu handles the same input for
            // navigation, selection and cancel.
            base.HandleInput(input);
        }


        /// <summary>
        /// Draws the back text etc.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {


            SpriteBatch sprite = this.ScreenManager.SpriteBatch;

            sprite.Begin();

            
            // Setting all four channels to TransitionAlpha fades the sprite in and out with the
            // screen transition.
            sprite.Draw(botonB, new Vector2(150, 620), null,
                                       new Color(TransitionAlpha, TransitionAlpha,
                                                 TransitionAlpha, TransitionAlpha), 0,
                                       Vector2.Zero, 1, SpriteEffects.None, 1);

            sprite.DrawString(ScreenManager.Font, "Back", new Vector2(190, 620),
                               Color.Orange * TransitionAlpha);
            

            // While Controls is highlighted, the controls image replaces the yes/no values.
            // Otherwise each value sits between a < at x 370 and a > at x 470, with the axis row
            // at y 300 and the P2P row at y 350.
            if (menuActivo == "Controls")
            {
                sprite.Draw(controlesTexture, new Vector2(400, 160), null,
                                  new Color(TransitionAlpha, TransitionAlpha,
                                            TransitionAlpha, TransitionAlpha), 0,
                                  Vector2.Zero, 1, SpriteEffects.None, 1);
            }
            else
            {

                sprite.DrawString(ScreenManager.Font, "<", new Vector2(370, 300),
                              new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha, TransitionAlpha));

                sprite.DrawString(ScreenManager.Font, ">", new Vector2(470, 300),
                                  new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha, TransitionAlpha));

                sprite.DrawString(ScreenManager.Font, this.valorEje ? "yes" : "no", new Vector2(410, 300),
                                  new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha, TransitionAlpha));

                sprite.DrawString(ScreenManager.Font, "<", new Vector2(370, 350),
                          new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha, TransitionAlpha));

                sprite.DrawString(ScreenManager.Font, ">", new Vector2(470, 350),
                                  new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha, TransitionAlpha));

                sprite.DrawString(ScreenManager.Font, this.valorP2P ? "yes" : "no", new Vector2(410, 350),
                                  new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha, TransitionAlpha));

            }


            // The batch is closed before base.Draw runs.
            sprite.End();

            base.Draw(gameTime);
        }


    }
}
