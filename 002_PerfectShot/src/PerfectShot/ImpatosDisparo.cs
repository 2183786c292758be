#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DigitalRune.Mathematics.Algebra;
using DigitalRune.Physics;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
#endregion

namespace PerfectShot
{
    #region ImpatosFisicos
    /// <summary>
    /// clase para generar los impactos de bala en los object fisicos
    /// </summary>
    class ImpatosDisparo
    {
        #region variables
        //maximo numero de disparos 
        const int maxDisparos = 50;
        /// <summary>
        /// Keeps the last 50 bullet marks in a ring buffer; the oldest mark is overwritten once the
        /// buffer is full.
        /// </summary>
        Sprite3D sprite;
        Texture2D disparoMancha;
        InfoImpactos[] infoImpactos;
        int indexImpactos = 0;
        int numeroImpactos = 0;
        AlphaTestEffect alphaFx;
        #endregion

        #region constructor
        /// <summary>
        /// Array elements start as default values; only the first numeroImpactos entries are ever
        /// drawn.
        /// </summary>
        public ImpatosDisparo()
        {
            this.infoImpactos = new InfoImpactos[maxDisparos];
            this.indexImpactos = 0;
        }
        #endregion

        #region inicializa y carga assets
        /// <summary>
        /// inicialice and load must both run before any render call, since rendering uses alphaFx,
        /// sprite and disparoMancha.
        /// </summary>
        public void inicialice(GraphicsDevice GraphicsDevice)
        {
            this.alphaFx = new AlphaTestEffect(GraphicsDevice);
        }
        public void load(ContentManager Content)
        {
            this.sprite = new Sprite3D(0.05f);
            this.disparoMancha = Content.Load<Texture2D>("Scenes/Models/impactoBala");
        }
        #endregion

        #region añadir nuevo impacto sin cambiar su angulo al impactar
        /// <summary>
        /// Mark that follows the hit body; its position is applied in the body's local frame when
        /// drawn.
        /// </summary>
        public void añadeNuevoImpacto(Vector3 posicion, RigidBody body)
        {
            this.infoImpactos[this.indexImpactos].anguloX = 0;
            this.infoImpactos[this.indexImpactos].anguloY = 0;
            this.infoImpactos[this.indexImpactos].diana = body;
            this.infoImpactos[this.indexImpactos].posicionImpacto = posicion;

            // The count stops at 50 while the write index wraps, so after 50 hits every slot is
            // drawn, e.g. hit 51 goes to slot 0.
            if (this.numeroImpactos < maxDisparos)
                this.numeroImpactos++;

            this.indexImpactos++;
            this.indexImpactos %= maxDisparos;
        }
        #endregion

        #region borrar todo
        //borra todos los impactos
        public void borraTodosImpactos()
        {
            // Resets the counters only; old entries stay in the array but are no longer drawn
            // until overwritten.
            this.indexImpactos = 0;
            this.numeroImpactos = 0;
        }
        #endregion

        #region añadir nuevo impacto cambiando su angulo al impactar
        /// <summary>
        /// Any nonzero normal component sets that angle to 90 degrees, whatever its sign or size.
        /// </summary>
        public void añadeNuevoImpacto(Vector3 posicion, RigidBody body, Vector3 normal)
        {
            //si la normal es en X, rotamos la normal para ajustarla a la pared
            if (normal.X == 0)
                this.infoImpactos[indexImpactos].anguloX = 0;
            else
                this.infoImpactos[indexImpactos].anguloX = 90;
            //si la normal es en Y, rotamos la normal para ajustarla a la pared
            if (normal.Y == 0)
                this.infoImpactos[indexImpactos].anguloY = 0;
            else
                this.infoImpactos[indexImpactos].anguloY = 90;

            this.infoImpactos[indexImpactos].diana = body;
            this.infoImpactos[indexImpactos].posicionImpacto = posicion;

            if (this.numeroImpactos < maxDisparos)
                this.numeroImpactos++;

            this.indexImpactos++;
            this.indexImpactos %= maxDisparos;
        }
        #endregion

        #region Render Impactos
        //render todos los impactos
        public void renderImpactos(GraphicsDevice GraphicsDevice, GameTime gameTime, Matrix projection, Matrix view)
        {
            //si hay mas de 0 impactos hacemos el render de los impactos
            if (this.numeroImpactos > 0)
            {
                //renderiza los impactos
                for (int i = 0; i < this.numeroImpactos; i++)
                {
                    //calcula la posicion del impacto
                    Vector3F position = new Vector3F(this.infoImpactos[i].posicionImpacto.X, this.infoImpactos[i].posicionImpacto.Y, this.infoImpactos[i].posicionImpacto.Z);
                    //matriz del impacto
                    Matrix world = Matrix.CreateTranslation(position.ToXna());
                    //matriz de la diana seleccionada
                    Matrix Target = this.infoImpactos[i].diana.Pose.ToXna();
                    //adjuntamos los impactos a la diana seleccionado              
                    world = world * Target;
                    //renderiza el impacto
                    this.sprite.renderSprite(GraphicsDevice, gameTime, world
                                            , this.alphaFx, this.disparoMancha, false, projection, view);
                }
            }
        }
        /// <summary>
        /// Draws marks at fixed world positions without following any body, pushed 0.01 along z and
        /// rotated by the stored angles.
        /// </summary>
        public void renderImpactosCaja(GraphicsDevice GraphicsDevice, GameTime gameTime, Matrix projection, Matrix view)
        {
            //si hay mas de 0 impactos hacemos el render de los impactos
            if (this.numeroImpactos > 0)
            {
                //renderiza los impactos
                for (int i = 0; i < this.numeroImpactos; i++)
                {
                    //calcula la posicion del impacto
                    Vector3F position = new Vector3F(this.infoImpactos[i].posicionImpacto.X,
                                               this.infoImpactos[i].posicionImpacto.Y,
                                               this.infoImpactos[i].posicionImpacto.Z + 0.01f);
                    //matriz del impacto
                    Matrix world = (Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(this.infoImpactos[i].anguloX),
                                                        MathHelper.ToRadians(this.infoImpactos[i].anguloY), 0)
                                        * (Matrix.CreateTranslation(position.ToXna())));

                    //renderiza el impacto
                    sprite.renderSprite(GraphicsDevice, gameTime, world,
                        this.alphaFx, disparoMancha, false, projection, view);
                }

            }
        }
        #endregion

    }
    #endregion
}
