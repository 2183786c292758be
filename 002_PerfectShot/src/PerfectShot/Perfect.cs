namespace PerfectShot
{
    #region Usings
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Content;
    #endregion

    /// <summary>
    /// Clase que controla el manejo de mostrar en pantalla "Perfect" y "HeadShot".
    /// </summary>
    public class Perfect
    {
        #region Variables
        /// <summary>
        /// Textura de lo que aparecera por pantalla.
        /// </summary>
        private Texture2D _texturePerfect;

        /// <summary>
        /// Textura de lo que aparecera por pantalla.
        /// </summary>
        private Texture2D _textureHeadSchot;

        /// <summary>
        /// Posición de la textura.
        /// </summary>
        private Vector2 _posicionTexto;

        /// <summary>
        /// Guarda si la transparencia va a aplicarse o no.
        /// </summary>
        private bool activoAlfa;

        /// <summary>
        /// Guarda si el texto esta activo o no.
        /// </summary>
        public bool textoActivo;

        /// <summary>
        /// Escala de la textura.
        /// </summary>
        private float escala = 10f;

        /// <summary>
        /// Transparencia de la textura.
        /// </summary>
        private float alfa = 1f;
        #endregion
        #region Constructor
        /// <summary>
        /// The position is the centre of a 1280x720 screen and is not taken from the device.
        /// </summary>
        public Perfect(ContentManager content)
        {
            //Nos situamos en el centro de la Pantalla.
            _posicionTexto = new Vector2(640, 360);
            //Cargamos las texturas.
            _texturePerfect = content.Load<Texture2D>("Scenes/Models/perfect");
            _textureHeadSchot = content.Load<Texture2D>("Scenes/Models/HeadShot");
        }
        #endregion
        #region Métodos

        /// <summary>
        /// Controla el dibujado en pantalla. Si la variable pintaPerfect es true
        /// pinta el "Perfect" sino pinta el "HeadShot".
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="device"></param>
        /// <param name="pintaPerfect"></param>
        public void draw(SpriteBatch spriteBatch, GraphicsDevice device, bool pintaPerfect)
        {
            //Si el texto esta activo.
            if (textoActivo == true)
            {
                //Si la transparencia no esta activa, aplicamos la cuenta atrás de la escala.
                if (activoAlfa == false)
                {
                    // The scale drops by 1 per draw call rather than by time, from 10 to 1 over 9
                    // frames. Only then does the fade start.
                    escala--;
                    if (escala < 1f)
                    {
                        escala = 1f;
                        activoAlfa = true;
                    }
                }
                //Mostrar lo que esta pasando en pantalla
                device.BlendState = BlendState.AlphaBlend;
                // The textures' alpha is blended over the scene. Opaque blending is restored
                // afterwards for the rest of the frame.
                spriteBatch.Begin();

                //Mostramos el perfect
                if (pintaPerfect == true)
                {
                    // The origin (96, 80) is the point scaled around and placed at screen centre.
                    // Equal RGB and A values make a premultiplied fade.
                    spriteBatch.Draw(_texturePerfect, _posicionTexto, null, new Color(alfa, alfa, alfa, alfa),
                       0f, new Vector2(96, 80), escala, SpriteEffects.None, 1);
                }
                //Mostramos el HeadShot
                else
                {
                    spriteBatch.Draw(_textureHeadSchot, _posicionTexto, null, new Color(alfa, alfa, alfa, alfa),
                      0f, new Vector2(96, 80), escala, SpriteEffects.None, 1);
                }
                spriteBatch.End();
                device.BlendState = BlendState.Opaque;
                //Si la transparencia esta activa cerramos el texto en la pantalla.
                if (activoAlfa == true)
                {
                    // The fade loses 0.05 per frame, about 20 frames. Falling below 0 resets
                    // everything for the next banner.
                    alfa -= 0.05f;
                    if (alfa < 0f)
                    {
                        alfa = 1f;
                        textoActivo = false;
                        activoAlfa = false;
                        escala = 10f;
                    }
                }
            }
        }
        #endregion
    }
}
