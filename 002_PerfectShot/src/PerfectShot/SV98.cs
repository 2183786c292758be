using Microsoft.Xna.Framework;

namespace PerfectShot
{
    /// <summary>
    /// SV98, rifle ruso de cerrojo: cargador de 10 balas, alcance eficaz 600 m. Its values are set
    /// in inicializaArma, which must be called before the weapon is used.
    /// </summary>
    public class SV98 : ValoresArma
    {
        public SV98()
        {
        }

        public void inicializaArma()
        {
            maximoRetroceso = 0.015f;
            velocidadRetroceso = 0.12f;
            velocidadRetrocesoRecuperacion = 0.1f;

            maximoAnguloPulsoX = 0.007f;
            maximoAnguloPulsoY = 0.007f;

            maximoAnguloRespiracionAgotadaX = 0.03f;
            maximoAnguloRespiracionAgotadaY = 0.01f;

            valorRecuperacionAire = 0.0003f;
            valorCentrarMiraConAire = 0.0002f;
            segundosPierdeAire = 3;
            precisionInicio = new Vector3(0.0009f, 0.0009f, 0);
            tiempoPrecisionDisparo = 0.016f;
            // the shortest range of the four, so the weakest scope
            valorZoom = 0.15f;

            maximasBalas = 10;
            maximosCargadores = 4;
            automatico = false;
            cambioCargado = false;
            sinBalas = false;
            cargaRealizada = false;

            tiempoRecarga = 150;
            tiempoParaSiguienteDisparo = 800;

            armaActualJugador = tiposDeArmas.sv98;
            soinidoDisparo = "sv98";
        }
    }
}
