/*
 * Builds the main menu and turns each choice into a new screen pushed on the ScreenManager. Every
 * handler passes the selecting player on as the new screen's controlling player, while Exit ends
 * the game. Buy is listed only in trial mode, and the constructor also publishes it through a
 * static field.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace PerfectShot
{
    /// <summary>
    /// Menu principal, encima de PressStart: jugar, puntuaciones, opciones, otros juegos, creditos,
    /// comprar (solo en la version de prueba) y salir.
    /// </summary>
    class MenuJuego : MenuScreen
    {
        /// <summary>
        /// The Buy entry of the newest main menu. MenuScreen drops it from the menu once the game
        /// has been bought.
        /// </summary>
        public static MenuEntry Buy;

        public MenuJuego()
            : base("")
        {
            MenuEntry playMenuEntry = new MenuEntry("Play Game");
            MenuEntry scoresMenuEntry = new MenuEntry("Score Board");
            MenuEntry optionsMenuEntry = new MenuEntry("Options");
            MenuEntry otherGamesMenuEntry = new MenuEntry("Other Games");
            MenuEntry creditsMenuEntry = new MenuEntry("Credits");
            // Assigned even outside trial mode, so the static field always holds this menu's
            // entry, whether or not it is listed.
            Buy = new MenuEntry("Buy");
            MenuEntry exitMenuEntry = new MenuEntry("Exit");

            playMenuEntry.Selected += PlaySelect;
            scoresMenuEntry.Selected += ScoresSelect;
            optionsMenuEntry.Selected += OptionsSelect;
            otherGamesMenuEntry.Selected += OtherGamesSelect;
            creditsMenuEntry.Selected += CreditsSelect;
            Buy.Selected += BuySelect;
            exitMenuEntry.Selected += ExitSelect;

            MenuEntries.Add(playMenuEntry);
            MenuEntries.Add(scoresMenuEntry);
            MenuEntries.Add(optionsMenuEntry);
            MenuEntries.Add(otherGamesMenuEntry);
            MenuEntries.Add(creditsMenuEntry);
            // Read once, when the menu is built; in trial mode Buy sits between Credits and Exit,
            // otherwise Exit follows Credits.
            if (Guide.IsTrialMode)
            {
                MenuEntries.Add(Buy);
            }
            MenuEntries.Add(exitMenuEntry);
        }

        void PlaySelect(object sender, PlayerIndexEventArgs e)
        {
            // Passing e.PlayerIndex means the new screen's input checks ask only that player's
            // keyboard and pad, not all four.
            ScreenManager.AddScreen(new MenuModoJuego(), e.PlayerIndex);
        }

        void ScoresSelect(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new MenuScoreBoart(), e.PlayerIndex);
        }

        void OptionsSelect(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new MenuOptions(), e.PlayerIndex);
        }

        void OtherGamesSelect(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new ScreenOtherGames(), e.PlayerIndex);
        }

        void CreditsSelect(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new ScreenCredits(), e.PlayerIndex);
        }

        void BuySelect(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new PruebaJuegoTerminado(), e.PlayerIndex);
        }

        void ExitSelect(object sender, PlayerIndexEventArgs e)
        {
            // Ends the game straight away, with no transition off and no screen removed first.
            ScreenManager.Game.Exit();
        }
    }
}
