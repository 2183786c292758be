using System.Collections.Generic;

namespace RREngine.RREngineCamera
{
    /// <summary>
    /// Las camaras del juego por nombre y cual de ellas esta activa.
    /// </summary>
    public static class RRManagerCamara
    {
        static Dictionary<string, RRCamaraInicial> camaras = new Dictionary<string, RRCamaraInicial>();

        public static RRCamaraInicial CamaraActiva { get; private set; }

        /// <summary>
        /// A camera added under a name already in use replaces the old one.
        /// </summary>
        public static void AñadeCamara(RRCamaraInicial camara, string nombre)
        {
            camaras[nombre] = camara;
        }

        public static void SetCameraActive(string nombre)
        {
            CamaraActiva = camaras[nombre];
        }

        public static void BorraCamaras()
        {
            camaras.Clear();
            CamaraActiva = null;
        }
    }
}
