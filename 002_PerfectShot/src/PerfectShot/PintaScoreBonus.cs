using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PerfectShot
{
    /// <summary>
    /// Pantalla de puntos al terminar un escenario: bonus por el tiempo que sobra y, en las rondas
    /// de bonus, por tirar las doce latas. PerfectShotGame adds scoreBonus to the score when the
    /// screen has faded to black.
    /// </summary>
    class PintaScoreBonus
    {
        public const int puntosPorSegundo = 10;
        public const int puntosLatas = 5000;

        public int scoreBonus;

        /// <summary>
        /// Set when all twelve cans of a bonus round are down; the next bonus adds puntosLatas.
        /// </summary>
        public bool scoreExtraLatas;

        int bonusTiempo;
        int bonusLatas;
        bool calculado;
        TimeSpan tiempoMostrado;
        TimeSpan tiempoPantalla = TimeSpan.FromSeconds(4);

        /// <summary>
        /// Runs while the state is bonusScore: works the bonus out once, shows it for a while and
        /// then starts the fade to black.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (!calculado)
            {
                calculado = true;
                tiempoMostrado = TimeSpan.Zero;
                bonusTiempo = (int)PerfectShotGame.timeFase.TotalSeconds * puntosPorSegundo;
                bonusLatas = scoreExtraLatas ? puntosLatas : 0;
                scoreExtraLatas = false;
                scoreBonus = bonusTiempo + bonusLatas;
            }

            tiempoMostrado += gameTime.ElapsedGameTime;
            if (tiempoMostrado >= tiempoPantalla)
            {
                calculado = false;
                ControlFases._estadoFaseActual = EstadoFase.fundido;
            }
        }

        public void draw(SpriteBatch spriteBatch, SpriteFont font)
        {
            spriteBatch.Begin();
            spriteBatch.DrawString(font, "STAGE COMPLETE", new Vector2(540, 250), Color.Orange, 0f, Vector2.Zero, 1.5f, SpriteEffects.None, 1f);
            spriteBatch.DrawString(font, "time bonus", new Vector2(500, 310), Color.White);
            spriteBatch.DrawString(font, bonusTiempo.ToString(), new Vector2(720, 310), Color.White);
            if (bonusLatas > 0)
            {
                spriteBatch.DrawString(font, "all cans down", new Vector2(500, 340), Color.White);
                spriteBatch.DrawString(font, bonusLatas.ToString(), new Vector2(720, 340), Color.White);
            }
            spriteBatch.DrawString(font, "bonus", new Vector2(500, 380), Color.Orange);
            spriteBatch.DrawString(font, scoreBonus.ToString(), new Vector2(720, 380), Color.GreenYellow);
            spriteBatch.End();
        }
    }
}
