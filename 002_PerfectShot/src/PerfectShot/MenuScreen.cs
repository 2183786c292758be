using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PerfectShot
{
    /// <summary>
    /// Clase base para pantallas de menu.
    /// </summary>
    abstract class MenuScreen : GameScreen
    {
        #region Campos

        ContentManager content;

        /// <summary>
        /// Index of the highlighted entry. HandleInput wraps it from first to last and back.
        /// </summary>
        int selectedEntry = 0;
        string menuTitle;

        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        List<MenuEntry> menuEntries = new List<MenuEntry>();

        Texture2D bandaAzul;
        Texture2D bandaRoja;

        /// <summary>
        /// Holds the Text of the highlighted entry. It is only written while the screen is active,
        /// so it keeps its last value after focus is lost.
        /// </summary>
        public String menuActivo;

        #endregion

        #region Metodos
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="menuTitle"> titulo del menu</param>
        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Carga del contenido
        /// </summary>
        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            bandaAzul = content.Load<Texture2D>("Textures/Selector1");
            bandaRoja = content.Load<Texture2D>("Textures/Selector2");
        }

        /// <summary>
        /// Responde a las entradas del usuario, si se mueve hacia arriba o hacia abajo se marca el siguiente/anterior en el menu
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Moving up from the first entry goes to the last one; moving down from the last goes
            // back to the first.
            if (input.IsMenuUp(ControllingPlayer))
            {
                selectedEntry--;

                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
            }

            if (input.IsMenuDown(ControllingPlayer))
            {
                selectedEntry++;

                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
            }

            // Select is checked before cancel, so in a frame that reports both, only the entry
            // action runs. playerIndex gets the pad that pressed and is passed on.
            PlayerIndex playerIndex;
            //si se pulsa una tecla se efectua una accion
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                OnSelectEntry(selectedEntry, playerIndex);
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                OnCancel(playerIndex);
            }
        }

        /// <summary>
        /// Se ejecuta cuando se pulsa en una entrada del menu
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            menuEntries[entryIndex].OnSelectEntry(playerIndex);
        }


        /// <summary>
        /// Responde al pulsacion de la tecla/boton del menu escape para volver atras
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }


        /// <summary>
        /// Helper para el Cancel del menu, hace la compatibilidad con la funcion de arriba
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            // This overload has the (sender, PlayerIndexEventArgs) shape, so cancel can be hooked
            // to a menu entry's Selected event.
            OnCancel(e.PlayerIndex);
        }


        /// <summary>
        /// Layout de las entradas del menu
        /// </summary>
        protected virtual void UpdateMenuEntryLocations()
        {
            // hace que replegue los menus cuando estos desaparezcan, no usado actualmente
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // se posiciona el menu y se obtiene la posicion inicial
            Vector2 position = new Vector2(0f, 175f);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                // Entries are right-aligned to x = 300, and each one starts 30 px below the
                // previous one's bottom. For example, a 120 px wide first entry is placed at (180,
                // 205).
                position.X = 300 - menuEntry.GetWidth(this);
                position.Y += 30;

                menuEntry.Position = position;              

                // The height is added after placing the entry, so the next entry starts below this
                // one.
                position.Y += menuEntry.GetHeight(this);
            }
        }


        /// <summary>
        /// Actualiza el estado de la pantalla seleccionada
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // Once a purchase is flagged and trial mode is over, the flag is cleared and the Buy
            // entry is dropped. List.Remove does nothing when the entry is not in this menu.
            if (ParametrosJuego.realizarCompra&&!Guide.IsTrialMode)
            {
                ParametrosJuego.realizarCompra = false;
                menuEntries.Remove(MenuJuego.Buy);
            }
               

            for (int i = 0; i < menuEntries.Count; i++)
            {
                // Only an active screen shows a selection, so a covered menu updates every entry
                // as unselected.
                bool isSelected = IsActive && (i == selectedEntry);
                if (isSelected)//si esta seleccionado se almacena el nombre
                    menuActivo = menuEntries[i].Text;

                    menuEntries[i].Update(this, isSelected, gameTime);
            }
        }


        /// <summary>
        /// Dibuja la pantalla seleccionada
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Dibuja cada una de las entradas
            UpdateMenuEntryLocations();

            GraphicsDevice graphics = ScreenManager.GraphicsDevice;
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            spriteBatch.Begin();

            // Titulo del menu
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // The title is centred horizontally because its origin is half its measured size.
            Vector2 titlePosition = new Vector2(graphics.Viewport.Width / 2, 175);
            Vector2 titleOrigin = font.MeasureString(menuTitle) / 2;

            Color titleColor = new Color(192, 192, 192) * TransitionAlpha;
            float titleScale = 1f;  

            // Dibuja cada opcion de menu
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry);
                if(isSelected)
                spriteBatch.Draw(bandaRoja, new Rectangle(0, (int)menuEntry.Position.Y - menuEntry.GetHeight(this)+5, 384, 64), Color.White * TransitionAlpha);
                else
                    spriteBatch.Draw(bandaAzul, new Rectangle(0, (int)menuEntry.Position.Y - menuEntry.GetHeight(this)+5, 384, 64), Color.White * TransitionAlpha); 
                
                menuEntry.Draw(this, isSelected, gameTime);
               
            }

            // Titulo
            spriteBatch.DrawString(font, menuTitle, titlePosition, titleColor, 0, titleOrigin, titleScale, SpriteEffects.None,0);

            spriteBatch.End();
        }


        #endregion
    }
}
