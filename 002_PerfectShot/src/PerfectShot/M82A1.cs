#region Using Statements

using Microsoft.Xna.Framework;
#endregion

namespace PerfectShot
{
    /// <summary>
    /// class M82A1, definicion de la pistola
    /// </summary>
    public class M82A1 : ValoresArma
    {
        //constructor por defecto
        public M82A1()
        {

        }

        #region valores de M82A1 en disparo
        /// <summary>
        /// Must be called after construction, since the constructor leaves all values unset.
        /// </summary>
        public void inicializaArma()
        {

            maximoRetroceso = 0.02f;//maximo retroceso cuando dispara, mientras mas pequeño es el maximo menos retroceso
            velocidadRetroceso = 0.15f;//velocidad cuando la pistola retrocede, mientras mas grande es, retrocede mas rapido
            velocidadRetrocesoRecuperacion = 0.15f;//velocidad cuando la pistola avanza, mientras mas grande es, avanza mas rapido
            maximoAnguloPulsoX = 0.005f;//angulo maximo de subida de la pistola cuando se mantiene pulso sentado, pulso pistola
            maximoAnguloPulsoY = 0.005f;//angulo maximo de arriba abajo de la pistola cuando se mantiene pulso sentado, pulso pistola
            maximoAnguloRespiracionAgotadaX = 0.03f;//angulo maximo de subida de la pistola cuando se dispara con respiracion agotada
            maximoAnguloRespiracionAgotadaY = 0.01f;//angulo maximo de arriba abajo de la pistola cuando se dispara con respiracion agotada
            valorRecuperacionAire = 0.0003f;
            valorCentrarMiraConAire=0.0002f;
            segundosPierdeAire = 3;//cuantos segundos tiene el jugador de respiracion, mientras mas grande se agota mas rapido
            precisionInicio = new Vector3(0.0007f, 0.0007f, 0);//precision de la pistola al iniciar una mision
            tiempoPrecisionDisparo = 0.015f;//valor que aplaca la precision, mientras mas grande es mas lento se estabiliza
            valorZoom = 0.05f;//valor de zoom cuando hace zoom de mira
            maximasBalas = 10;//balas por cargador
            maximosCargadores = 4;//cargadores
            automatico = true;//si no es automatico tendrá que pulsar RB para disparar
            cambioCargado = false;//si es true, el cargador cuenta bala a bala, sino lo recarga entero
            sinBalas = false;//cuando es false, todavía hay balas para disparar
            // Must start false here; setting it true starts a reload.
            cargaRealizada = false;//tiene que ser siempre falso, cuando es true, hace la recarga del cargador
            tiempoRecarga = 150;//tiempo de que tarda en recargar en milisegundos
            // Time in milliseconds between shots, so at 100 ms the rifle fires at most 10 shots
            // per second.
            tiempoParaSiguienteDisparo = 100;//tiempo que tarda en realizar el siguiente disparo, mientras mas pequeño mas rapido dispara, si es bolt action este tiempo tiene que ser mas alto que la animacion de accion del arma
            armaActualJugador = tiposDeArmas.m82a1;//nombre del arma
            soinidoDisparo = "m82a1";//sonido del arma cuando dispara, solo tiene que poner el nombre por el cual está el sonido en resources.resx
        }
        #endregion
    }
}
