using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PerfectShot
{
    /// <summary>
    /// Una entrada de un MenuScreen: un texto que lanza el evento Selected al elegirla.
    /// </summary>
    class MenuEntry
    {
        /// <summary>
        /// Goes from 0 to 1 while the entry is highlighted and back when it is not, so the
        /// highlight fades in and out.
        /// </summary>
        float selectionFade;

        public MenuEntry(string text)
        {
            Text = text;
        }

        public string Text { get; set; }

        /// <summary>
        /// Set by the menu's layout each frame; the text is drawn centred on it vertically.
        /// </summary>
        public Vector2 Position { get; set; }

        public event EventHandler<PlayerIndexEventArgs> Selected;

        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            if (Selected != null)
            {
                Selected(this, new PlayerIndexEventArgs(playerIndex));
            }
        }

        public virtual void Update(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;
            selectionFade = isSelected ? Math.Min(selectionFade + fadeSpeed, 1) : Math.Max(selectionFade - fadeSpeed, 0);
        }

        public virtual void Draw(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            Color color = Color.Lerp(Color.White, Color.Yellow, selectionFade) * screen.TransitionAlpha;

            ScreenManager screenManager = screen.ScreenManager;
            SpriteFont font = screenManager.Font;
            Vector2 origin = new Vector2(0, font.LineSpacing / 2);

            screenManager.SpriteBatch.DrawString(font, Text, Position, color, 0, origin, 1, SpriteEffects.None, 0);
        }

        public virtual int GetHeight(MenuScreen screen)
        {
            return screen.ScreenManager.Font.LineSpacing;
        }

        public virtual int GetWidth(MenuScreen screen)
        {
            return (int)screen.ScreenManager.Font.MeasureString(Text).X;
        }
    }
}
