/*
 * Keeps game-wide settings and progress in static fields of ParametrosJuego, alongside the
 * ArmasDesbloqueadas record of a player's name and four weapon values. The class has no methods,
 * so its state changes only through direct assignment to these fields. The initializers set the
 * starting state.
 */
using System.Collections.Generic;
using DalriNo;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace PerfectShot
{
    /// <summary>
    /// The four int fields arma1 to arma4 match in count the four tiposDeArmas members and the four
    /// entries of armasBloqueadas.
    /// </summary>
    public struct ArmasDesbloqueadas
    {
        public string nombreJugador;
        public int arma1;
        public int arma2;
        public int arma3;
        public int arma4;

    }

    class ParametrosJuego
    {
        public const string archivoDatos = "Perfect Shooting Training Camp";
        public static bool seHaCargadoDatos = false;

        public static string NombreGamertagJugador = "";
        public static bool modoPerfectChot = false;
        public static int volumenSonido = 5;
        public static bool movimientoInvertido = false;
        public static bool compartirPuntuaciones = true;
        /// <summary>
        /// Four entries, matching the four tiposDeArmas members: index 0 holds 0 and indexes 1 to 3
        /// hold 1.
        /// </summary>
        public static int[] armasBloqueadas = new int[] { 0, 1, 1, 1 };   // la primera siempre está desbloqueada

        /// <summary>
        /// Stays null until assigned, so any read before sign-in handling must allow for null.
        /// </summary>
        public static SignedInGamer signedJugador = null;

        /// <summary>
        /// Until assigned, this struct holds a null name and 0 in each arma field.
        /// </summary>
        public static ArmasDesbloqueadas jugador1;           //Nombre del jugador y armas desbloqueadas
        public static bool GamerTagPermitidoP2P = true;
        /// <summary>
        /// Unassigned, this holds PlayerIndex.One, the enum's zero value.
        /// </summary>
        public static PlayerIndex mandoDelJugador;
        public static List<ArmasDesbloqueadas> armasDesbloqueadasJugadores = new List<ArmasDesbloqueadas>();
        /// <summary>
        /// Both this and mScores start as null references.
        /// </summary>
        public static OnlineDataSyncManager mSyncManager;
        public static TopScoreListContainer mScores;

        public static List<datoTablaLocal> ScoreLocal = new List<datoTablaLocal>();
        public static List<datoTablaLocal> ScoreLocalPerfecShot = new List<datoTablaLocal>();


        public static int vesionJuego=1;
        public static bool guiaAbierta = false;
        public static bool dibujaLogroActivo = false;
        public static bool sonidoLogro = true;

        /// <summary>
        /// Level and round both start counting at 1, not 0.
        /// </summary>
        public static int level = 1;
        public static int ronda = 1;
        public static bool realizarCompra = false;
        public static bool mensajeCompraFinalDemo = false;
    }
}
