/*
 * Plays an achievement banner. load fills twelve textures; update advances a frame index about
 * every 0.08 seconds of game time; draw shows the texture that frameAnimacion maps that index to,
 * adding the unlock text in the later frames. At the end of the sequence, update clears
 * ParametrosJuego.dibujaLogroActivo and sets ParametrosJuego.sonidoLogro.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace PerfectShot
{
    public class PintaLogro
    {
        public int frameActual = 0;

        /// <summary>
        /// Holds 32 entries: frames 0 to 11 play once, then 8 to 11 repeat five more times; every
        /// entry is a valid index into texturaLogro.
        /// </summary>
        public int[] frameAnimacion = {0,1,2,3,4,5,6,7,8,9,10,11,8,9,10,11,8,9,10,11,8,9,10,11,8,9,10,11,8,9,10,11};
        public Texture2D[] texturaLogro = new Texture2D[12];
        public string textoLogro = "";

        private float framesPorSegundo = 0.08f;
        private float intervaloTime = 0;

        private SpriteFont font;
        SpriteBatch spriteBatch;

        public PintaLogro(SpriteFont fo, SpriteBatch sb)
        {
            font = fo;
            spriteBatch = sb;
           
        }

        public void load(ContentManager content)
        {
            // Content assets logro1 to logro12 go into slots 0 to 11.
            for (int i = 1; i < 13; i++)
            {
                texturaLogro[i-1] = content.Load<Texture2D>("Scenes/Models/logro"+ i.ToString());
            }
        }

        public void update(GameTime gametime)
        {
            // Converts milliseconds to seconds. At 16.7 ms per update, the frame advances on the
            // fifth update (0.0835 > 0.08), and the reset to 0 drops the leftover time.
            intervaloTime += 0.001f * (float)gametime.ElapsedGameTime.TotalMilliseconds;

            if (intervaloTime > framesPorSegundo)
            {
                intervaloTime = 0;

                frameActual = frameActual + 1; 
                // Index 31 is the last entry of frameAnimacion, so the index wraps and the banner
                // ends.
                if (frameActual > 31)
                {
                    frameActual = 0;
                    ParametrosJuego.dibujaLogroActivo = false;
                    ParametrosJuego.sonidoLogro = true;
                }
            }

        }

        public void draw()
        {
            spriteBatch.Begin();
            // dibuja la animacion del logro
            spriteBatch.Draw(texturaLogro[frameAnimacion[frameActual]], new Rectangle(416, 486, 448, 99),Color.White);
            // y al final pone el texto del logro
            if (frameAnimacion[frameActual] >  7)
                spriteBatch.DrawString(font, "unlocked " + textoLogro,new  Vector2(520,516),Color.White,
                    0, Vector2.Zero, 1.5f, SpriteEffects.None, 1);
            spriteBatch.End();
        }
    }
}
