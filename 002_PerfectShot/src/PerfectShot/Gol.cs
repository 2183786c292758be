/*
 * Fills in the ValoresArma fields for the gol weapon: recoil, pulse and breathing sway, breath
 * recovery, starting precision, zoom, ammo, reload timing, weapon type and shot sound. The
 * constructor sets nothing, so inicializaArma must be called before any of these values are read.
 */
using Microsoft.Xna.Framework;

namespace PerfectShot
{
    public class Gol : ValoresArma
    {
        // valores del gol
        public Gol()
        {
        }

        public void inicializaArma()
        {
            maximoRetroceso = 0.01f;
            velocidadRetroceso = 0.1f;
            velocidadRetrocesoRecuperacion = 0.1f;

            maximoAnguloPulsoX = 0.005f;
            maximoAnguloPulsoY = 0.005f;

            maximoAnguloRespiracionAgotadaX = 0.03f;
            maximoAnguloRespiracionAgotadaY = 0.01f;

            valorRecuperacionAire = 0.0003f;
            valorCentrarMiraConAire = 0.0002f;
            segundosPierdeAire = 3;
            precisionInicio = new Vector3(0.0007f, 0.0007f, 0);
            tiempoPrecisionDisparo = 0.015f;
            valorZoom = 0.125f;
            
            // The magazine and ammo flags start cleared, so the weapon begins loaded and without a
            // pending reload.
            maximasBalas = 5;
            maximosCargadores = 4;
            automatico = false;
            cambioCargado = false;
            sinBalas = false;
            cargaRealizada = false;

            tiempoRecarga = 150;
            tiempoParaSiguienteDisparo = 800;

            // The weapon type and the sound name are set together, so both refer to the gol
            // weapon.
            armaActualJugador = tiposDeArmas.gol;
            soinidoDisparo = "gol";
        }
    }
}
