/*
 * Checks the startup screen order by handing GameDriver.Play an iterator script whose yielded
 * steps it consumes, with top-screen assertions run between them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Rendering;
using Xunit;

namespace PerfectShot.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheSplashesLeadToPressStartWhereEnterOpensTheMainMenu()
        {
            GameDriver.Play(Script);
        }

        static IEnumerable<object> Script(GameDriver game)
        {
            // the engine's splash first, then the studio's screen, then press start
            Assert.False(SplashScreenGameComponent.DisplayComplete);
            Assert.IsType<PantallaValteTix>(game.Top);
            // Yields a condition on the engine splash finishing; the studio screen must still be
            // on top afterwards.
            yield return (Func<bool>)(() => SplashScreenGameComponent.DisplayComplete);
            Assert.IsType<PantallaValteTix>(game.Top);
            yield return game.OnTop<PressStart>();
            // Forwards each step of the Enter tap so all of them come before the menu check.
            foreach (object step in game.Tap(Keys.Enter)) yield return step;
            yield return game.OnTop<MenuJuego>();
        }
    }
}
