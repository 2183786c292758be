using Microsoft.Xna.Framework;

namespace PerfectShot
{
    /// <summary>
    /// All tuning values are public static fields, so the whole game shares one copy and any change
    /// persists until code writes it again. The constructor sets nothing.
    /// </summary>
    public class ValoresArma
    {
        public ValoresArma()
        {
        }

        //valores de retroceso y velocidad del mismo
        public static float maximoRetroceso = 0.012f;
        public static float velocidadRetroceso = 0.1f;
        public static float velocidadRetrocesoRecuperacion = 0.05f;

        // valores de puslo y velocidad del mismo
        public static float maximoAnguloPulsoX = 0.01f;
        public static float maximoAnguloPulsoY = 0.01f;

        public static float maximoAnguloRespiracionAgotadaX = 0.03f;
        public static float maximoAnguloRespiracionAgotadaY = 0.01f;

        public static float valorRecuperacionAire = 0.0001f;
        public static float valorCentrarMiraConAire = 0.0002f;
        public static int segundosPierdeAire = 30;

        // valores de la precision y el control de la arma
        public static Vector3 precisionInicio = new Vector3(0.0007f, 0.0007f, 0);
        public static float tiempoPrecisionDisparo = 0.05f;

        // valores del zoom del arma
        public static float valorZoom = 0.05f;

        // valores de cargadores y balas
        public static int maximasBalas = 10;
        public static int maximosCargadores = 4;
        public static bool automatico =true;

        public static bool cambioCargado = false;

        public static bool sinBalas = false;
        
        public static bool cargaRealizada = false;
        public static int tiempoRecarga = 8080;

        // variables para calcula la velocidad de tiro
        public static bool sueltaGatillo = false;
        public static float tiempoParaSiguienteDisparo = 0.2f;

        /// <summary>
        /// The player starts with the m82a1 selected.
        /// </summary>
        public static tiposDeArmas armaActualJugador=tiposDeArmas.m82a1;

        public static bool disparaSinBalas = false;

        public static string soinidoDisparo = "";

        public static bool sonidoCerrojo = false;
        public static float tiempoSonidoCerrojo = 600;
        public static int numeroBalasRecamara = 40;
        public static int balasCargador = 0;
        
    }
}
