using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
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
            Assert.IsType<PantallaValteTix>(game.Top);
            yield return game.OnTop<PressStart>();
            foreach (object step in game.Tap(Keys.Enter)) yield return step;
            yield return game.OnTop<MenuJuego>();
        }
    }
}
