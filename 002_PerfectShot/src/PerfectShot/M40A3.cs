using Microsoft.Xna.Framework;

namespace PerfectShot
{
    /// <summary>
    /// M40A3, rifle de cerrojo de Estados Unidos: cargador de 5 balas, alcance eficaz 1000 m. Its
    /// values are set in inicializaArma, which must be called before the weapon is used.
    /// </summary>
    public class M40A3 : ValoresArma
    {
        public M40A3()
        {
        }

        public void inicializaArma()
        {
            maximoRetroceso = 0.012f;
            velocidadRetroceso = 0.1f;
            velocidadRetrocesoRecuperacion = 0.1f;

            maximoAnguloPulsoX = 0.006f;
            maximoAnguloPulsoY = 0.006f;

            maximoAnguloRespiracionAgotadaX = 0.03f;
            maximoAnguloRespiracionAgotadaY = 0.01f;

            valorRecuperacionAire = 0.0003f;
            valorCentrarMiraConAire = 0.0002f;
            segundosPierdeAire = 3;
            precisionInicio = new Vector3(0.0008f, 0.0008f, 0);
            tiempoPrecisionDisparo = 0.015f;
            valorZoom = 0.1f;

            maximasBalas = 5;
            maximosCargadores = 4;
            automatico = false;
            cambioCargado = false;
            sinBalas = false;
            cargaRealizada = false;

            tiempoRecarga = 150;
            tiempoParaSiguienteDisparo = 800;

            armaActualJugador = tiposDeArmas.m40a3;
            soinidoDisparo = "m40a3";
        }
    }
}
