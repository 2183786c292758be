/*
 * Drives the title and menu screens with real key presses through GameDriver, and checks which
 * screen is on top, the highlighted entry, stored settings and, by rendering one screen alone,
 * what it draws. Scripts reach the main menu with Range.ToMainMenu, then walk its entries with
 * Down taps through Choose and Highlight, reading selectedEntry from the top screen. Some checks
 * skip the keys and call a screen's HandleInput directly with a hand-built InputState, which tests
 * clamps and wraps without waiting frames. HoldUntil holds a key until a given screen is active,
 * and records in the static sawLoading whether a LoadingScreen was on top along the way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace PerfectShot.Tests
{
    /// <summary>
    /// The screen system and the menus, played from the start through the real screens with the
    /// keys and the gamepad stand-in (Enter A, Backspace B, Y, Q LB, E RB, P Start).
    /// </summary>
    public class MenuTests
    {
        [Fact]
        public void MainMenuHighlightWrapsAndEscapeOrBGoesBack()
        {
            GameDriver.Play(MainMenu, 60);
        }

        static IEnumerable<object> MainMenu(GameDriver game)
        {
            foreach (object step in Range.ToMainMenu(game)) yield return step;
            // The main menu opens with entry 0 highlighted.
            Assert.Equal(0, Selected(game));
            foreach (object step in game.Tap(Keys.Up)) yield return step;
            // Up from entry 0 wraps round to the last entry, 6, which is Exit.
            Assert.Equal(6, Selected(game));
            Assert.Equal("Exit", Range.Get<string>(game.Top, "menuActivo"));
            foreach (object step in game.Tap(Keys.Down)) yield return step;
            // Down from 6 wraps back to 0, and the next Down moves to 1.
            Assert.Equal(0, Selected(game));
            foreach (object step in game.Tap(Keys.Down)) yield return step;
            Assert.Equal(1, Selected(game));

            // The same wrap from an InputState holding only the pad's D-pad.
            InputState input = new InputState();
            input.CurrentGamePadStates[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Buttons.DPadUp);
            // Both calls see DPadUp held and each moves the highlight: 1 → 0 → 6.
            game.Top.HandleInput(input);
            game.Top.HandleInput(input);
            Assert.Equal(6, Selected(game));
            input.CurrentGamePadStates[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Buttons.DPadDown);
            // DPadDown from 6 wraps to 0.
            game.Top.HandleInput(input);
            Assert.Equal(0, Selected(game));

            // Escape goes back to PressStart and removes the main menu from the stack.
            foreach (object step in game.Tap(Keys.Escape)) yield return step;
            yield return game.OnTop<PressStart>();
            Assert.Null(game.Screen<MenuJuego>());
            foreach (object step in game.Tap(Keys.Enter)) yield return step;
            yield return game.OnTop<MenuJuego>();
            foreach (object step in game.Tap(Keys.Back)) yield return step;
            yield return game.OnTop<PressStart>();
            Assert.Single(game.Screens.GetScreens());
        }

        [Fact]
        public void PlayOpensTheModesWherePerfectShotIsLockedInTheTrialAndNormalOpensTheWeapons()
        {
            GameDriver.Play(Modes, 60);
        }

        static IEnumerable<object> Modes(GameDriver game)
        {
            foreach (object step in Range.ToMainMenu(game)) yield return step;
            foreach (object step in game.Tap(Keys.Enter)) yield return step;
            yield return game.OnTop<MenuModoJuego>();
            // lastLines spans x 100 to 500 and starts 3 line spacings below y 550, covering two
            // lines; for example, a spacing of 20 gives y 610 to 650.
            int lineSpacing = game.Screens.Font.LineSpacing;
            // The PERFECTSHOT text has two lines more than the NORMAL one.
            Rectangle lastLines = new Rectangle(100, 550 + 3 * lineSpacing, 400, 2 * lineSpacing);
            Assert.Equal("NORMAL", Range.Get<string>(game.Top, "menuActivo"));
            // Lit finds no bright pixel there while NORMAL is highlighted, so those lines are
            // blank.
            Assert.Equal(0, Lit(Render(game.Top, lastLines)));

            foreach (object step in game.Tap(Keys.Down)) yield return step;
            Assert.Equal("PERFECTSHOT", Range.Get<string>(game.Top, "menuActivo"));
            // With PERFECTSHOT highlighted, its longer text lights some of those pixels.
            Assert.NotEqual(0, Lit(Render(game.Top, lastLines)));
            foreach (object step in game.Tap(Keys.Enter)) yield return step;
            // In the trial, 0.7 seconds after Enter the mode menu is still on top and no weapon
            // menu has opened.
            yield return 0.7;
            Assert.IsType<MenuModoJuego>(game.Top);
            Assert.Null(game.Screen<MenuSelecArma>());

            foreach (object step in game.Tap(Keys.Up)) yield return step;
            Assert.Equal("NORMAL", Range.Get<string>(game.Top, "menuActivo"));
            Assert.Equal(0, Lit(Render(game.Top, lastLines)));
            foreach (object step in game.Tap(Keys.Enter)) yield return step;
            yield return game.OnTop<MenuSelecArma>();
            // Choosing NORMAL leaves modoPerfectChot false.
            Assert.False(ParametrosJuego.modoPerfectChot);
        }

        [Fact]
        public void WeaponsStopAtTheEndsTheLockedOnesShowThePadlockAndTheFirstLoadsTheGame()
        {
            GameDriver.Play(Weapons, 150);
        }

        static IEnumerable<object> Weapons(GameDriver game)
        {
            foreach (object step in Range.ToMainMenu(game)) yield return step;
            foreach (object step in game.Tap(Keys.Enter)) yield return step;
            yield return game.OnTop<MenuModoJuego>();
            foreach (object step in game.Tap(Keys.Enter)) yield return step;
            yield return game.OnTop<MenuSelecArma>();
            GameScreen menu = game.Top;
            // Only the first weapon starts unlocked; a 1 marks a locked weapon.
            Assert.Equal(new[] { 0, 1, 1, 1 }, ParametrosJuego.armasBloqueadas);

            // The clamps, from an InputState holding the arrow key.
            InputState input = new InputState();
            input.CurrentKeyboardStates[0] = new KeyboardState(Keys.Left);
            // indiceActual runs from 1 to 4: Left at 1 stays at 1, and five Rights stop at 4.
            menu.HandleInput(input);
            Assert.Equal(1, Range.Get<int>(menu, "indiceActual"));
            input.CurrentKeyboardStates[0] = new KeyboardState(Keys.Right);
            for (int i = 0; i < 5; i++)
            {
                menu.HandleInput(input);
            }
            Assert.Equal(4, Range.Get<int>(menu, "indiceActual"));

            // Keys: back to the first, then one right onto the locked gol.
            for (int i = 0; i < 4; i++)
            {
                // The InputState calls left the index at 4, so four Left taps bring it back to 1.
                foreach (object step in game.Tap(Keys.Left)) yield return step;
            }
            Assert.Equal(1, Range.Get<int>(menu, "indiceActual"));
            foreach (object step in game.Tap(Keys.Right)) yield return step;
            Assert.Equal(2, Range.Get<int>(menu, "indiceActual"));
            // The same pixel is rendered with the gol locked and then unlocked. armasBloqueadas[1]
            // is set back to 1 before the assertion, so the Enter below still meets a locked
            // weapon. The locked render must be more than 20 darker in red.
            Color locked = Render(menu, new Rectangle(640, 288, 1, 1))[0];
            ParametrosJuego.armasBloqueadas[1] = 0;
            Color open = Render(menu, new Rectangle(640, 288, 1, 1))[0];
            ParametrosJuego.armasBloqueadas[1] = 1;
            Assert.True(locked.R < open.R - 20, "the padlock darkens the locked weapon: " + locked + " / " + open);

            foreach (object step in game.Tap(Keys.Enter)) yield return step;
            // Enter on a locked weapon changes nothing within 0.7 seconds.
            yield return 0.7;
            Assert.Same(menu, game.Top);
            Assert.Null(game.Screen<LoadingScreen>());

            foreach (object step in game.Tap(Keys.Left)) yield return step;
            // Left returns to the m40a3, and Enter is held until the game screen is active; a
            // LoadingScreen must have shown, and the game screen is then the only one left.
            foreach (object step in HoldUntil<PerfectShotGame>(game, Keys.Enter)) yield return step;
            Assert.True(sawLoading);
            Assert.Single(game.Screens.GetScreens());
            Assert.Equal(tiposDeArmas.m40a3, ValoresArma.armaActualJugador);
        }

        [Fact]
        public void ScoreBoardYSwitchesTheModeShouldersCycleTheTablesAndBGoesBack()
        {
            GameDriver.Play(ScoreBoard, 60);
        }

        static IEnumerable<object> ScoreBoard(GameDriver game)
        {
            foreach (object step in Range.ToMainMenu(game)) yield return step;
            // Entry 1 of the main menu opens the score board.
            foreach (object step in Choose(game, 1)) yield return step;
            yield return game.OnTop<MenuScoreBoart>();
            GameScreen board = game.Top;
            Assert.Equal(TipoTabla.local, Range.Get<TipoTabla>(board, "tipoTabla"));
            Assert.False(Range.Get<bool>(board, "modoJuego"));
            // Each Y tap toggles modoJuego.
            foreach (object step in game.Tap(Keys.Y)) yield return step;
            Assert.True(Range.Get<bool>(board, "modoJuego"));
            foreach (object step in game.Tap(Keys.Y)) yield return step;
            Assert.False(Range.Get<bool>(board, "modoJuego"));

            foreach (TipoTabla table in new[] { TipoTabla.World, TipoTabla.Friends, TipoTabla.local })
            {
                foreach (object step in game.Tap(Keys.E)) yield return step;
                Assert.Equal(table, Range.Get<TipoTabla>(board, "tipoTabla"));
            }
            foreach (TipoTabla table in new[] { TipoTabla.Friends, TipoTabla.World, TipoTabla.local })
            {
                foreach (object step in game.Tap(Keys.Q)) yield return step;
                Assert.Equal(table, Range.Get<TipoTabla>(board, "tipoTabla"));
            }

            // Back returns to the main menu and removes the score board.
            foreach (object step in game.Tap(Keys.Back)) yield return step;
            yield return game.OnTop<MenuJuego>();
            Assert.Null(game.Screen<MenuScoreBoart>());
        }

        [Fact]
        public void SoundChangesTheVolumeWithinItsBoundsAndTheGameAudioUsesIt()
        {
            GameDriver.Play(Sound, 150);
        }

        static IEnumerable<object> Sound(GameDriver game)
        {
            foreach (object step in Range.ToMainMenu(game)) yield return step;
            foreach (object step in Choose(game, 2)) yield return step;
            yield return game.OnTop<MenuOptions>();
            foreach (object step in game.Tap(Keys.Enter)) yield return step;
            yield return game.OnTop<ScreenSound>();
            // The volume starts at 5.
            Assert.Equal(5, ParametrosJuego.volumenSonido);

            // The clamps, from an InputState holding the arrow key.
            InputState input = new InputState();
            input.CurrentKeyboardStates[0] = new KeyboardState(Keys.Left);
            for (int i = 0; i < 7; i++)
            {
                // Seven Lefts from 5 stop at 0 instead of going below it.
                game.Top.HandleInput(input);
            }
            Assert.Equal(0, ParametrosJuego.volumenSonido);
            input.CurrentKeyboardStates[0] = new KeyboardState(Keys.Right);
            for (int i = 0; i < 12; i++)
            {
                // Twelve Rights from 0 stop at volumenMaximo.
                game.Top.HandleInput(input);
            }
            Assert.Equal(ScreenSound.volumenMaximo, ParametrosJuego.volumenSonido);

            // Keys: down to 2, one back up to 3.
            for (int i = 0; i < 8; i++)
            {
                // From the maximum, eight Lefts land on 2 only if volumenMaximo is 10 (10 - 8 =
                // 2); one Right then gives 3.
                foreach (object step in game.Tap(Keys.Left)) yield return step;
            }
            foreach (object step in game.Tap(Keys.Right)) yield return step;
            Assert.Equal(3, ParametrosJuego.volumenSonido);
            foreach (object step in game.Tap(Keys.Back)) yield return step;
            yield return game.OnTop<MenuOptions>();
            foreach (object step in game.Tap(Keys.Escape)) yield return step;
            yield return game.OnTop<MenuJuego>();

            // The game's sounds play at 0.25 x the volume.
            foreach (object step in Choose(game, 0)) yield return step;
            yield return game.OnTop<MenuModoJuego>();
            foreach (object step in game.Tap(Keys.Enter)) yield return step;
            yield return game.OnTop<MenuSelecArma>();
            foreach (object step in game.Tap(Keys.Enter)) yield return step;
            yield return game.OnTop<PerfectShotGame>();
            object category = Range.Get<AudioCategory>(game.Top, "fxVolumen");
            // fxVolumen's _volume[0] is 0.75, which is 0.25 × 3, the volume left above.
            Assert.Equal(0.75f, Range.Get<float[]>(category, "_volume")[0], 3);
        }

        [Fact]
        public void OptionsShowTheControlsToggleTheAxisAndP2PScoresAndGoBack()
        {
            GameDriver.Play(Options, 60);
        }

        static IEnumerable<object> Options(GameDriver game)
        {
            foreach (object step in Range.ToMainMenu(game)) yield return step;
            foreach (object step in Choose(game, 2)) yield return step;
            yield return game.OnTop<MenuOptions>();
            GameScreen options = game.Top;
            // This pixel is black while the first entry is highlighted and grey (128, 128, 128)
            // once Controls is, so the controls are drawn only for that entry.
            Rectangle layout = new Rectangle(640, 340, 1, 1);
            Assert.Equal(Color.Black, Render(options, layout)[0]);
            foreach (object step in game.Tap(Keys.Down)) yield return step;
            Assert.Equal("Controls", Range.Get<string>(options, "menuActivo"));
            Assert.Equal(new Color(128, 128, 128), Render(options, layout)[0]);

            foreach (object step in game.Tap(Keys.Down)) yield return step;
            Assert.Equal("invert axis", Range.Get<string>(options, "menuActivo"));
            Assert.False(ParametrosJuego.movimientoInvertido);
            // Right, Left and Enter each flip movimientoInvertido, so three flips leave it true.
            foreach (Keys key in new[] { Keys.Right, Keys.Left, Keys.Enter })
            {
                bool before = ParametrosJuego.movimientoInvertido;
                foreach (object step in game.Tap(key)) yield return step;
                Assert.NotEqual(before, ParametrosJuego.movimientoInvertido);
            }

            foreach (object step in game.Tap(Keys.Down)) yield return step;
            Assert.Equal("P2P scores", Range.Get<string>(options, "menuActivo"));
            // P2P scores starts on, Left turns it off and Right turns it back on.
            Assert.True(ParametrosJuego.compartirPuntuaciones);
            foreach (object step in game.Tap(Keys.Left)) yield return step;
            Assert.False(ParametrosJuego.compartirPuntuaciones);
            foreach (object step in game.Tap(Keys.Right)) yield return step;
            Assert.True(ParametrosJuego.compartirPuntuaciones);
            // Changing P2P scores leaves the axis setting at true, as the three flips left it.
            Assert.True(ParametrosJuego.movimientoInvertido);

            foreach (object step in game.Tap(Keys.Back)) yield return step;
            yield return game.OnTop<MenuJuego>();
            Assert.Null(game.Screen<MenuOptions>());
        }

        [Fact]
        public void OtherGamesTurnsItsTwoPagesAndCreditsShowAndGoBack()
        {
            GameDriver.Play(OtherGamesAndCredits, 60);
        }

        static IEnumerable<object> OtherGamesAndCredits(GameDriver game)
        {
            foreach (object step in Range.ToMainMenu(game)) yield return step;
            foreach (object step in Choose(game, 3)) yield return step;
            yield return game.OnTop<ScreenOtherGames>();
            // Right, Right, Left and Enter each turn the page, flipping valorGames.
            foreach (Keys key in new[] { Keys.Right, Keys.Right, Keys.Left, Keys.Enter })
            {
                bool before = Range.Get<bool>(game.Top, "valorGames");
                foreach (object step in game.Tap(key)) yield return step;
                Assert.NotEqual(before, Range.Get<bool>(game.Top, "valorGames"));
            }
            foreach (object step in game.Tap(Keys.Escape)) yield return step;
            yield return game.OnTop<MenuJuego>();

            foreach (object step in Choose(game, 4)) yield return step;
            yield return game.OnTop<ScreenCredits>();
            // The credits draw grey at this pixel.
            Assert.Equal(new Color(128, 128, 128), Render(game.Top, new Rectangle(640, 352, 1, 1))[0]);
            // Enter does not leave the credits; only Back does.
            foreach (object step in game.Tap(Keys.Enter)) yield return step;
            Assert.IsType<ScreenCredits>(game.Top);
            foreach (object step in game.Tap(Keys.Back)) yield return step;
            yield return game.OnTop<MenuJuego>();
            Assert.Null(game.Screen<ScreenCredits>());
        }

        [Fact]
        public void BuyOpensThePurchaseScreenWhoseBReturnsToTheStart()
        {
            GameDriver.Play(Buy, 60);
        }

        static IEnumerable<object> Buy(GameDriver game)
        {
            foreach (object step in Range.ToMainMenu(game)) yield return step;
            foreach (object step in Choose(game, 5)) yield return step;
            yield return game.OnTop<PruebaJuegoTerminado>();
            // Nobody is signed in: A buys nothing.
            foreach (object step in game.Tap(Keys.Enter)) yield return step;
            Assert.IsType<PruebaJuegoTerminado>(game.Top);
            // With nobody signed in, the game stays in trial mode.
            Assert.True(Guide.IsTrialMode);

            // Back passes through a LoadingScreen to PressStart with MenuJuego above it, and trial
            // mode is unchanged.
            foreach (object step in HoldUntil<MenuJuego>(game, Keys.Back)) yield return step;
            Assert.True(sawLoading);
            Assert.Equal(new[] { typeof(PressStart), typeof(MenuJuego) }, game.Screens.GetScreens().Select(s => s.GetType()));
            Assert.True(Guide.IsTrialMode);
        }

        [Fact]
        public void ExitEndsTheProgram()
        {
            GameDriver.Play(Exit, 40);
        }

        static IEnumerable<object> Exit(GameDriver game)
        {
            foreach (object step in Range.ToMainMenu(game)) yield return step;
            // Entry 6 is Exit, as MainMenu shows.
            foreach (object step in Choose(game, 6)) yield return step;
            // The script only ends, and the test only passes, when the program ends first.
            yield return (Func<bool>)(() => false);
        }

        [Fact]
        public void PauseDimsAndStopsTheGameResumeReturnsAndQuitGoesToTheMainMenu()
        {
            GameDriver.Play(Pause, 150);
        }

        static IEnumerable<object> Pause(GameDriver game)
        {
            foreach (object step in Range.StartGame(game)) yield return step;
            PerfectShotGame play = Range.Game(game);
            // Half a second of play runs before the pause.
            yield return 0.5;
            foreach (object step in game.Tap(Keys.Escape)) yield return step;
            yield return game.OnTop<MenuPause>();
            // Once paused, the game screen reports IsActive false.
            Assert.False(play.IsActive);
            // After 32 frames pauseAlpha has reached 1, while the game screen stays in state
            // Active and so is still shown under the menu.
            for (int i = 0; i < 32; i++) yield return null;
            Assert.Equal(1f, Range.Get<float>(play, "pauseAlpha"));
            Assert.Equal(ScreenState.Active, play.ScreenState);
            // The clock holds still over half a second of pause.
            TimeSpan time = PerfectShotGame.timeFase;
            yield return 0.5;
            Assert.Equal(time, PerfectShotGame.timeFase);

            // Resume (the first entry) returns to the game, which runs on and brightens.
            foreach (object step in game.Tap(Keys.Enter)) yield return step;
            // Waits until the game is on top and active again.
            yield return (Func<bool>)(() => game.Top == play && play.IsActive);
            // 32 frames bring pauseAlpha back to 0, and the clock has moved on.
            for (int i = 0; i < 32; i++) yield return null;
            Assert.Equal(0f, Range.Get<float>(play, "pauseAlpha"));
            Assert.True(PerfectShotGame.timeFase < time);

            // Start pauses too; Quit (the second entry) goes to press start and the main menu.
            foreach (object step in game.Tap(Keys.P)) yield return step;
            yield return game.OnTop<MenuPause>();
            // Entry 1 of the pause menu is Quit.
            foreach (object step in Highlight(game, 1)) yield return step;
            foreach (object step in HoldUntil<MenuJuego>(game, Keys.Enter)) yield return step;
            Assert.True(sawLoading);
            Assert.Equal(new[] { typeof(PressStart), typeof(MenuJuego) }, game.Screens.GetScreens().Select(s => s.GetType()));
        }

        /// <summary>
        /// Moves the highlight down to the entry and selects it.
        /// </summary>
        static IEnumerable<object> Choose(GameDriver game, int entry)
        {
            foreach (object step in Highlight(game, entry)) yield return step;
            foreach (object step in game.Tap(Keys.Enter)) yield return step;
        }

        /// <summary>
        /// Moves the highlight down, round the end if need be, to the entry.
        /// </summary>
        static IEnumerable<object> Highlight(GameDriver game, int entry)
        {
            // At most eight Down taps, more than the main menu's seven entries, so wrapping can
            // reach any entry; the assertion fails if the entry is never reached.
            for (int i = 0; i < 8 && Selected(game) != entry; i++)
            {
                foreach (object step in game.Tap(Keys.Down)) yield return step;
            }
            Assert.Equal(entry, Selected(game));
        }

        /// <summary>
        /// Set by HoldUntil: a LoadingScreen was on top on the way.
        /// </summary>
        static bool sawLoading;

        /// <summary>
        /// Holds the key until a T is on top and fully shown, watching every frame for a
        /// LoadingScreen (a long load can make its half second last only a frame or two).
        /// </summary>
        static IEnumerable<object> HoldUntil<T>(GameDriver game, Keys key) where T : GameScreen
        {
            // sawLoading is static, so it is cleared here so that an earlier HoldUntil in the same
            // script cannot leave it set.
            sawLoading = false;
            Func<bool> onTop = game.OnTop<T>();
            game.KeyDown(key);
            // The wait runs every frame until onTop holds, and on each frame it ORs in whether a
            // LoadingScreen is on top.
            yield return (Func<bool>)(() =>
            {
                sawLoading |= game.Top is LoadingScreen;
                return onTop();
            });
            // Releases the key and waits two frames, as Tap does, so the release is seen before
            // the next step.
            game.KeyUp(key);
            yield return null;
            yield return null;
        }

        static int Selected(GameDriver game)
        {
            // Reads selectedEntry from whatever screen is on top, so it only works while that
            // screen has such a field.
            return Range.Get<int>(game.Top, "selectedEntry");
        }

        /// <summary>
        /// Draws the screen alone on black and reads back the pixels of the area.
        /// </summary>
        static Color[] Render(GameScreen screen, Rectangle area)
        {
            GraphicsDevice device = screen.ScreenManager.GraphicsDevice;
            // Draws into its own 1280×720 target cleared to black, so only this screen's pixels
            // are read back.
            using (RenderTarget2D target = new RenderTarget2D(device, 1280, 720))
            {
                device.SetRenderTarget(target);
                device.Clear(Color.Black);
                screen.Draw(new GameTime());
                // Unbinds the target before reading its pixels back.
                device.SetRenderTarget(null);
                // One Color per pixel of the area; a 1×1 area yields the single pixel that callers
                // read as [0].
                Color[] pixels = new Color[area.Width * area.Height];
                target.GetData(0, area, pixels, 0, pixels.Length);
                return pixels;
            }
        }

        static int Lit(Color[] pixels)
        {
            // Counts pixels whose R + G + B is over 150; for example, grey (128, 128, 128) sums to
            // 384 and counts, while black does not.
            return pixels.Count(c => c.R + c.G + c.B > 150);
        }
    }
}
