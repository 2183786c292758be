namespace PerfectShot
{
    /// <summary>
    /// One record per local player name. Each arma value is copied into armasBloqueadas when the
    /// name matches the current gamertag.
    /// </summary>
    struct ArmasDesbloqueadas
    {
        // nombre del jugador local
        public string nombreJugador;
        // armas bloqueadas
        public int arma1;
        public int arma2;
        public int arma3;
        public int arma4;
    }
}
