using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Particles;
using Xunit;

namespace PerfectShot.Tests
{
    public class GameplayTests
    {
        [Fact]
        public void TheBaseStageIsPlayedThroughToTheNextStage()
        {
            GameDriver.Play(BaseStage, 150);
        }

        static IEnumerable<object> BaseStage(GameDriver game)
        {
            foreach (object step in Range.StartGame(game)) yield return step;
            yield return (Func<bool>)(() => Range.Standing(game, 7));

            // A perfect knocks the target down, leaves a mark and a puff, and shows the banner.
            foreach (object step in Range.Shoot(game, Range.Bullseye(game, 7))) yield return step;
            Assert.Equal(1000, Range.Score(game));
            Assert.True(Range.Get<Perfect>(Range.Game(game), "dibujaPerfect").textoActivo);
            Assert.Equal(1, Range.Get<int>(Range.Get<object>(Range.Game(game), "impactos"), "numeroImpactos"));
            Assert.NotEqual(Range.Get<int>(Range.Get<ParticleSystem>(Range.Game(game), "impactosParticulas"), "firstActive"),
                            Range.Get<int>(Range.Get<ParticleSystem>(Range.Game(game), "impactosParticulas"), "firstFree"));
            yield return (Func<bool>)(() => Range.Target(game, 7).estaSuelo);

            // Perfects in a row raise the multiplier: 1000 + 2000 + 3000.
            foreach (object step in Range.Shoot(game, Range.Bullseye(game, 6))) yield return step;
            foreach (object step in Range.Shoot(game, Range.Bullseye(game, 5))) yield return step;
            Assert.Equal(6000, Range.Score(game));

            // A miss scores nothing and drops the multiplier.
            foreach (object step in Range.Shoot(game, new Vector3(0, 20, -40))) yield return step;
            Assert.Equal(6000, Range.Score(game));
            Assert.Equal(1, Range.Get<int>(Range.Game(game), "multiplicador"));

            // Three rounds of seven targets end the stage.
            foreach (int target in new[] { 4, 3, 2, 1 })
            {
                foreach (object step in Range.Shoot(game, Range.Bullseye(game, target))) yield return step;
            }
            for (int round = 2; round <= 3; round++)
            {
                yield return (Func<bool>)(() => Range.Standing(game, 1) && Range.Standing(game, 7));
                for (int target = 7; target >= 1; target--)
                {
                    foreach (object step in Range.Shoot(game, Range.Bullseye(game, target))) yield return step;
                }
            }

            // The stage's score screen shows its bonus, then the screen fades out and in.
            yield return (Func<bool>)(() => ControlFases._estadoFaseActual == EstadoFase.bonusScore);
            yield return 0.5;
            Assert.True(Range.Get<PintaScoreBonus>(Range.Game(game), "pintaScore").scoreBonus > 0);
            yield return (Func<bool>)(() => ControlFases._estadoFaseActual == EstadoFase.fundido);
            yield return (Func<bool>)(() => ControlFases._estadoFaseActual == EstadoFase.transicionVisible);
            yield return (Func<bool>)(() => ControlFases._estadoFaseActual == EstadoFase.start);
            Assert.Equal(FasesDianas.bonusRonda1, ControlFases._faseDiana);
            Assert.Equal(Escenario.nivelBonus, ControlFases._escenerario);
        }
    }
}
