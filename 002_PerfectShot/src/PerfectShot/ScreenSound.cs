/*
 * Screen that lets left and right input step the shared sound volume within 0 to volumenMaximo,
 * then draws the value between arrow marks with a back hint. LoadContent must run before Draw,
 * because Draw uses the texture it loads. The value is clamped before the base class sees the
 * input.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PerfectShot
{
    /// <summary>
    /// Volumen del juego (Opciones, Sonido): izquierda y derecha lo cambian, atras vuelve a
    /// Opciones. The game's audio category plays at 0.25 × volumenSonido.
    /// </summary>
    class ScreenSound : MenuScreen
    {
        public const int volumenMaximo = 10;

        ContentManager content;
        Texture2D botonB;

        public ScreenSound()
            : base("")
        {
            MenuEntries.Add(new MenuEntry("Volume"));
        }

        public override void LoadContent()
        {
            // Created only once, so later LoadContent calls reuse the same manager.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            botonB = content.Load<Texture2D>("Textures/BotonB");
            base.LoadContent();
        }

        public override void HandleInput(InputState input)
        {
            if (input.IsMenuLeft(ControllingPlayer))
            {
                // Clamped at zero: pressing left at 0 leaves 0.
                ParametrosJuego.volumenSonido = Math.Max(ParametrosJuego.volumenSonido - 1, 0);
            }
            if (input.IsMenuRight(ControllingPlayer))
            {
                // Pressing right at 9 gives 10; pressing it again at 10 stays 10.
                ParametrosJuego.volumenSonido = Math.Min(ParametrosJuego.volumenSonido + 1, volumenMaximo);
            }
            base.HandleInput(input);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch sprite = ScreenManager.SpriteBatch;
            // All four channels equal TransitionAlpha, so the texture and text fade with the
            // screen transition.
            Color color = new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha, TransitionAlpha);

            sprite.Begin();
            sprite.Draw(botonB, new Vector2(150, 620), color);
            sprite.DrawString(ScreenManager.Font, "Back", new Vector2(190, 620), Color.Orange * TransitionAlpha);
            sprite.DrawString(ScreenManager.Font, "<", new Vector2(370, 205), color);
            sprite.DrawString(ScreenManager.Font, ParametrosJuego.volumenSonido.ToString(), new Vector2(410, 205), color);
            sprite.DrawString(ScreenManager.Font, ">", new Vector2(470, 205), color);
            sprite.End();

            base.Draw(gameTime);
        }
    }
}
