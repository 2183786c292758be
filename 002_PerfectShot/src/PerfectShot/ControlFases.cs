using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PerfectShot
{
    /// <summary>
    /// Controla la fase y el escenario en que esta la partida, y el fundido a negro entre
    /// escenarios. The state runs bonusScore → fundido (fade out) → negro (PerfectShotGame
    /// switches the stage) → transicionVisible (fade in) → start.
    /// </summary>
    class ControlFases
    {
        public static FasesDianas _faseDiana;
        public static Escenario _escenerario;
        public static EstadoFase _estadoFaseActual;

        /// <summary>
        /// How much the black covers the screen, from 0 to 1; it changes by velocidadFundido each
        /// drawn frame.
        /// </summary>
        float alfaNegro;
        const float velocidadFundido = 0.025f;
        Texture2D blank;

        /// <summary>
        /// Each new game starts at the base stage, first phase, fading in from black.
        /// </summary>
        public ControlFases()
        {
            _faseDiana = FasesDianas.LevantaTodas;
            _escenerario = Escenario.nivelBase;
            _estadoFaseActual = EstadoFase.transicionVisible;
            alfaNegro = 1;
        }

        public void load(ContentManager content)
        {
            blank = content.Load<Texture2D>("Textures/blank");
        }

        /// <summary>
        /// Steps to the next phase: each target phase is followed by its bonus round, then come
        /// fin (the building stage) and reinicia (back to the first phase).
        /// </summary>
        public void cambiaFase()
        {
            if (_faseDiana == FasesDianas.reinicia)
            {
                _faseDiana = FasesDianas.LevantaTodas;
            }
            else
            {
                _faseDiana++;
            }
        }

        public void draw(SpriteBatch spriteBatch)
        {
            if (_estadoFaseActual == EstadoFase.fundido)
            {
                alfaNegro += velocidadFundido;
                if (alfaNegro >= 1)
                {
                    alfaNegro = 1;
                    _estadoFaseActual = EstadoFase.negro;
                }
            }
            else if (_estadoFaseActual == EstadoFase.transicionVisible)
            {
                alfaNegro -= velocidadFundido;
                if (alfaNegro <= 0)
                {
                    alfaNegro = 0;
                    _estadoFaseActual = EstadoFase.start;
                }
            }

            if (alfaNegro > 0)
            {
                Viewport viewport = spriteBatch.GraphicsDevice.Viewport;
                spriteBatch.Begin();
                spriteBatch.Draw(blank, new Rectangle(0, 0, viewport.Width, viewport.Height), Color.Black * alfaNegro);
                spriteBatch.End();
            }
        }
    }
}
