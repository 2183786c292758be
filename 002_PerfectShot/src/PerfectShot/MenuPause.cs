namespace PerfectShot
{
    /// <summary>
    /// Menu de pausa, encima de la partida: seguir jugando o salir a la pantalla de inicio. The
    /// game below stays drawn, darkened, and stops while this menu has the focus.
    /// </summary>
    class MenuPause : MenuScreen
    {
        public MenuPause()
            : base("Paused")
        {
            MenuEntry resumeMenuEntry = new MenuEntry("Resume Game");
            MenuEntry quitMenuEntry = new MenuEntry("Quit Game");

            resumeMenuEntry.Selected += OnCancel;
            quitMenuEntry.Selected += QuitSelect;

            MenuEntries.Add(resumeMenuEntry);
            MenuEntries.Add(quitMenuEntry);
        }

        void QuitSelect(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, null, new PressStart(), new MenuJuego());
        }
    }
}
