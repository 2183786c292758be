using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PerfectShot
{
    /// <summary>
    /// Panel de municion: las balas del cargador y los cargadores que quedan. It also times the
    /// reload that player starts with ValoresArma.cambioCargado.
    /// </summary>
    class Municion
    {
        public int cargadoresPinta;

        Texture2D blank;
        SpriteFont font;

        /// <summary>
        /// Milliseconds spent on the reload in progress.
        /// </summary>
        float tiempoCargando;

        /// <summary>
        /// A new panel starts with every magazine, the first one already loaded.
        /// </summary>
        public Municion(ContentManager content, SpriteFont font)
        {
            blank = content.Load<Texture2D>("Textures/blank");
            this.font = font;
            cargadoresPinta = ValoresArma.maximosCargadores;
            ValoresArma.balasCargador = ValoresArma.maximasBalas;
        }

        /// <summary>
        /// A reload ends after the weapon's tiempoRecarga milliseconds by setting cargaRealizada,
        /// which PerfectShotGame turns into a full magazine.
        /// </summary>
        public void update(GameTime gameTime)
        {
            if (ValoresArma.cambioCargado)
            {
                tiempoCargando += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (tiempoCargando >= ValoresArma.tiempoRecarga)
                {
                    tiempoCargando = 0;
                    ValoresArma.cambioCargado = false;
                    ValoresArma.cargaRealizada = true;
                }
            }
        }

        /// <summary>
        /// Draws inside the caller's SpriteBatch.Begin/End.
        /// </summary>
        public void draw(SpriteBatch spriteBatch)
        {
            spriteBatch.DrawString(font, "AMMO", new Vector2(1050, 590), Color.Orange);
            for (int i = 0; i < ValoresArma.maximasBalas; i++)
            {
                Color color = i < ValoresArma.balasCargador ? Color.Gold : Color.DimGray * 0.5f;
                spriteBatch.Draw(blank, new Rectangle(1050 + i * 12, 615, 8, 24), color);
            }
            for (int i = 0; i < cargadoresPinta; i++)
            {
                spriteBatch.Draw(blank, new Rectangle(1050 + i * 20, 648, 14, 20), Color.White);
            }
            if (ValoresArma.cambioCargado)
            {
                spriteBatch.DrawString(font, "reloading", new Vector2(1050, 675), Color.GreenYellow);
            }
        }
    }
}
