/*
 * Plays whole stages of the game, each script in its own child process through GameDriver.Play,
 * and checks score, phase order, ammo, clock, lives and unlocks by reading the game's statics and,
 * through Range.Get, its private fields by name. Each script is a static iterator whose yielded
 * steps are waits: null waits one frame, a number waits that many seconds, and a Func<bool> is
 * polled each frame until it holds. Assertions run between yields, so they see the game as it
 * stood after the last wait. Several scripts write statics such as ControlFases._faseDiana or
 * PerfectShotGame.timeFase directly to skip ahead, which only touches the fresh process the script
 * runs in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using DigitalRune.Physics;
using Particles;
using Xunit;

namespace PerfectShot.Tests
{
    /// <summary>
    /// Each game test only hands a script and a deadline in seconds to GameDriver.Play, which fails
    /// the test when the child process exits non-zero: an exception thrown inside the script, or
    /// the deadline passing, both end the child that way.
    /// </summary>
    public class GameplayTests
    {
        [Fact]
        public void TheBaseStageIsPlayedThroughToTheNextStage()
        {
            // Raises the whole-run deadline above Play's default of 120 seconds, which has to
            // cover the start, the menus and every wait of the script.
            GameDriver.Play(BaseStage, 150);
        }

        /// <summary>
        /// Uses bullseye shots only, so every hit is a perfect and the multiplier keeps climbing,
        /// except for one deliberate miss that resets it.
        /// </summary>
        static IEnumerable<object> BaseStage(GameDriver game)
        {
            foreach (object step in Range.StartGame(game)) yield return step;
            // The first shot aims at target 7, so the script waits until Range.Standing reports it
            // up.
            yield return (Func<bool>)(() => Range.Standing(game, 7));

            // A perfect knocks the target down, leaves a mark and a puff, and shows the banner.
            foreach (object step in Range.Shoot(game, Range.Bullseye(game, 7))) yield return step;
            // A single perfect at multiplier 1 is worth 1000.
            Assert.Equal(1000, Range.Score(game));
            Assert.True(Range.Get<Perfect>(Range.Game(game), "dibujaPerfect").textoActivo);
            Assert.Equal(1, Range.Get<int>(Range.Get<object>(Range.Game(game), "impactos"), "numeroImpactos"));
            // firstActive and firstFree differ only while the particle system holds live
            // particles, so this shows the hit left a puff.
            Assert.NotEqual(Range.Get<int>(Range.Get<ParticleSystem>(Range.Game(game), "impactosParticulas"), "firstActive"),
                            Range.Get<int>(Range.Get<ParticleSystem>(Range.Game(game), "impactosParticulas"), "firstFree"));
            // Waiting for estaSuelo shows the perfect also knocked target 7 over.
            yield return (Func<bool>)(() => Range.Target(game, 7).estaSuelo);

            // Perfects in a row raise the multiplier: 1000 + 2000 + 3000.
            foreach (object step in Range.Shoot(game, Range.Bullseye(game, 6))) yield return step;
            foreach (object step in Range.Shoot(game, Range.Bullseye(game, 5))) yield return step;
            // The multiplier rises by one per perfect in a row: 1000 × 1 + 1000 × 2 + 1000 × 3 =
            // 6000.
            Assert.Equal(6000, Range.Score(game));

            // A miss scores nothing and drops the multiplier.
            foreach (object step in Range.Shoot(game, new Vector3(0, 20, -40))) yield return step;
            // The score is unchanged after the shot into empty space.
            Assert.Equal(6000, Range.Score(game));
            // The same miss puts multiplicador back to 1.
            Assert.Equal(1, Range.Get<int>(Range.Game(game), "multiplicador"));

            // Three rounds of seven targets end the stage.
            foreach (int target in new[] { 4, 3, 2, 1 })
            {
                // Shooting targets 4 down to 1 finishes the first round of seven.
                foreach (object step in Range.Shoot(game, Range.Bullseye(game, target))) yield return step;
            }
            // Rounds 2 and 3 each shoot all seven targets from 7 down to 1.
            for (int round = 2; round <= 3; round++)
            {
                // Both end targets must be up again before the round's first shot, or that shot
                // would find target 7 still down.
                yield return (Func<bool>)(() => Range.Standing(game, 1) && Range.Standing(game, 7));
                for (int target = 7; target >= 1; target--)
                {
                    foreach (object step in Range.Shoot(game, Range.Bullseye(game, target))) yield return step;
                }
            }

            // The stage's score screen shows its bonus, then the screen fades out and in.
            yield return (Func<bool>)(() => ControlFases._estadoFaseActual == EstadoFase.bonusScore);
            // Gives the bonus screen half a second before scoreBonus is read.
            yield return 0.5;
            Assert.True(Range.Get<PintaScoreBonus>(Range.Game(game), "pintaScore").scoreBonus > 0);
            // These three waits must each see their state on some frame, in this order; a state
            // passed over between frames would hold the script until the deadline ends it.
            yield return (Func<bool>)(() => ControlFases._estadoFaseActual == EstadoFase.fundido);
            yield return (Func<bool>)(() => ControlFases._estadoFaseActual == EstadoFase.transicionVisible);
            yield return (Func<bool>)(() => ControlFases._estadoFaseActual == EstadoFase.start);
            // After the first stage, the next phase is the first bonus round, played on the bonus
            // scene.
            Assert.Equal(FasesDianas.bonusRonda1, ControlFases._faseDiana);
            Assert.Equal(Escenario.nivelBonus, ControlFases._escenerario);
        }

        [Fact]
        public void InTheBonusRoundShotCansFlyOffAndAllTwelveGiveTheExtraBonus()
        {
            GameDriver.Play(BonusRound, 180);
        }

        static IEnumerable<object> BonusRound(GameDriver game)
        {
            // Leaves trial mode before the game starts, so this run plays as the full version.
            Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode = false;
            foreach (object step in Range.StartGame(game)) yield return step;
            // the base stage reports that it is over
            Range.Stage(game).estatoFase1 = estadoFase1.fin;
            // Waits for start on the bonus scene in particular, since the base stage's own start
            // state would also satisfy a plain check of the phase state.
            yield return (Func<bool>)(() => ControlFases._escenerario == Escenario.nivelBonus && ControlFases._estadoFaseActual == EstadoFase.start);
            Assert.Equal(FasesDianas.bonusRonda1, ControlFases._faseDiana);
            // time enough for twelve slow, careful shots
            PerfectShotGame.timeFase = TimeSpan.FromSeconds(100);

            // The bonus phase object comes from the game's _faseBonus field, and its cans from its
            // fields _lata1 to _lata12.
            object bonus = Range.Get<object>(Range.Game(game), "_faseBonus");
            // can(n) reads can n's rigid body position afresh on each call and converts it with
            // ToXna, so later calls see where the physics has moved it.
            Func<int, Vector3> can = n => Range.Get<RigidBody>(Range.Get<object>(bonus, "_lata" + n), "_rigiLata").Pose.Position.ToXna();
            float[] x = { -0.3f, -0.1f, 0.1f, 0.3f, -2.3f, -2.1f, -1.9f, -1.7f, 2.3f, 2.1f, 1.9f, 1.7f };

            // the base stage's time bonus is already in the score
            int score = Range.Score(game);
            // A can hit is worth 100.
            foreach (object step in Range.Shoot(game, can(1))) yield return step;
            Assert.Equal(score + 100, Range.Score(game));
            // One second lets the physics carry the hit can before its position is checked.
            yield return 1.0;
            Assert.True(can(1).Z < 4, "the can flies away from the shooter");
            Assert.InRange(can(1).Y, -1.0f, -0.98f);

            // Cans 2 to 12 add 100 each, which brings the total to 12 × 100 = 1200 over the
            // starting score.
            for (int n = 2; n <= 12; n++)
            {
                foreach (object step in Range.Shoot(game, can(n))) yield return step;
            }
            Assert.Equal(score + 1200, Range.Score(game));
            // all twelve: the round ends with the extra bonus, and the gol is unlocked
            yield return (Func<bool>)(() => ControlFases._estadoFaseActual == EstadoFase.bonusScore);
            yield return 0.5;
            // A scoreBonus of at least puntosLatas shows that the all-cans bonus was counted.
            Assert.True(Range.Get<PintaScoreBonus>(Range.Game(game), "pintaScore").scoreBonus >= PintaScoreBonus.puntosLatas);
            // armasBloqueadas starts as {0, 1, 1, 1} (see MenuTests), so a 0 at index 1 means the
            // gol has been unlocked.
            Assert.Equal(0, ParametrosJuego.armasBloqueadas[1]);
            Assert.True(ParametrosJuego.dibujaLogroActivo);
        }
            [Fact]
        public void PhasesFollowInOrderEachALevelUntilTheTrialShowsThePurchaseScreenAtLevelFour()
        {
            GameDriver.Play(Phases, 180);
        }

        /// <summary>
        /// Forces six phase changes in a row, ending each phase at once, and checks the phase,
        /// level and scene after every change.
        /// </summary>
        static IEnumerable<object> Phases(GameDriver game)
        {
            foreach (object step in Range.StartGame(game)) yield return step;
            FasesDianas[] order = { FasesDianas.bonusRonda1, FasesDianas.LevantaUna, FasesDianas.bonusRonda2, FasesDianas.LevantaTodasMovimiento, FasesDianas.bonusRonda3, FasesDianas.LevantaUnaMovimiento };
            // order[i] and levels[i] pair up as the phase and level expected after change i; for
            // example, i = 1 expects LevantaUna at level 2.
            int[] levels = { 1, 2, 2, 3, 3, 4 };
            for (int i = 0; i < order.Length; i++)
            {
                // Base stages are ended by marking them over, and bonus stages by nearly emptying
                // their clock.
                if (ControlFases._escenerario == Escenario.nivelBase)
                {
                    // the targets' stage reports that it is over
                    Range.Stage(game).estatoFase1 = estadoFase1.fin;
                }
                else
                {
                    // a bonus round ends when its time is up
                    PerfectShotGame.timeFase = TimeSpan.FromSeconds(1);
                }
                // Every change passes through bonusScore; the next wait also accepts the purchase
                // screen, because at level 4 in the trial it appears in place of start.
                yield return (Func<bool>)(() => ControlFases._estadoFaseActual == EstadoFase.bonusScore);
                yield return (Func<bool>)(() => ControlFases._estadoFaseActual == EstadoFase.start || game.Top is PruebaJuegoTerminado);
                Assert.Equal(order[i], ControlFases._faseDiana);
                Assert.Equal(levels[i], ParametrosJuego.level);
                // Phases whose names begin with bonus are expected on the bonus scene, and all
                // others on the base scene.
                Assert.Equal(order[i].ToString().StartsWith("bonus") ? Escenario.nivelBonus : Escenario.nivelBase, ControlFases._escenerario);

                if (order[i] == FasesDianas.LevantaUna)
                {
                    // one target at a time
                    yield return (Func<bool>)(() => Enumerable.Range(1, 7).Count(n => Range.Standing(game, n)) == 1);
                    yield return 0.5;
                    Assert.Equal(1, Enumerable.Range(1, 7).Count(n => !Range.Target(game, n).estaSuelo));
                }
                if (order[i] == FasesDianas.LevantaTodasMovimiento)
                {
                    // Target 7's bullseye must change its X within half a second, which shows that
                    // targets move in this phase.
                    yield return (Func<bool>)(() => Range.Standing(game, 7));
                    float x = Range.Bullseye(game, 7).X;
                    yield return 0.5;
                    Assert.NotEqual(x, Range.Bullseye(game, 7).X);
                }
            }
            // level 4 is the end of the trial
            yield return game.OnTop<PruebaJuegoTerminado>();
        }

        [Fact]
        public void TheClockTurnsRedTheAmmoPanelCountsXReloadsAndAnEmptyMagazineClicks()
        {
            GameDriver.Play(ClockAndAmmo, 150);
        }

        /// <summary>
        /// Checks the clock colour around its threshold, then the m40a3's magazine, reserve, reload
        /// timing and empty click.
        /// </summary>
        static IEnumerable<object> ClockAndAmmo(GameDriver game)
        {
            foreach (object step in Range.StartGame(game)) yield return step;
            Vector3 sky = new Vector3(0, 30, -40);
            // The colour is read two frames after each timeFase change, so the game has updated
            // with it. It stays white at 40 seconds and is red at 25, so the switch lies between
            // those two values.
            Assert.Equal(Color.White, Range.Get<Color>(Range.Game(game), "colorTiempo"));
            PerfectShotGame.timeFase = TimeSpan.FromSeconds(40);
            yield return null;
            yield return null;
            Assert.Equal(Color.White, Range.Get<Color>(Range.Game(game), "colorTiempo"));
            PerfectShotGame.timeFase = TimeSpan.FromSeconds(25);
            yield return null;
            yield return null;
            Assert.Equal(Color.Red, Range.Get<Color>(Range.Game(game), "colorTiempo"));
            // 100 seconds keeps the clock from running out during the rest of the script.
            PerfectShotGame.timeFase = TimeSpan.FromSeconds(100);

            // the m40a3: five rounds a magazine, 40 in all
            Municion panel = Range.Get<Municion>(Range.Game(game), "panelMunicion");
            // Before any shot there are 5 rounds in the magazine and 35 in reserve, making 40, and
            // cargadoresPinta is 4.
            Assert.Equal(new[] { 5, 35, 4 }, new[] { ValoresArma.balasCargador, ValoresArma.numeroBalasRecamara, panel.cargadoresPinta });
            foreach (object step in Range.Shoot(game, sky)) yield return step;
            Assert.Equal(4, ValoresArma.balasCargador);

            // X reloads once the weapon's reload time has passed, taking from the reserve only
            // what the magazine lacked
            game.KeyDown(Keys.X);
            // X stays held until cambioCargado is set; at that moment the magazine still reads 4.
            yield return (Func<bool>)(() => ValoresArma.cambioCargado);
            game.KeyUp(Keys.X);
            DateTime reloadStarted = DateTime.Now;
            Assert.Equal(4, ValoresArma.balasCargador);
            // The wait for a full magazine is timed against tiempoRecarga, which is counted in
            // milliseconds.
            yield return (Func<bool>)(() => ValoresArma.balasCargador == 5);
            Assert.True((DateTime.Now - reloadStarted).TotalMilliseconds >= ValoresArma.tiempoRecarga);
            // The reload took one round from the reserve, 35 - 1 = 34, and cargadoresPinta drops
            // from 4 to 3.
            Assert.Equal(new[] { 34, 3 }, new[] { ValoresArma.numeroBalasRecamara, panel.cargadoresPinta });

            // an empty magazine clicks instead of firing
            for (int i = 0; i < 5; i++)
            {
                // Five more shots take the magazine from 5 to 0, which sets sinBalas.
                foreach (object step in Range.Shoot(game, sky)) yield return step;
            }
            Assert.True(ValoresArma.sinBalas);
            game.KeyDown(Keys.Space);
            // A further trigger press sets disparaSinBalas, and the magazine stays at 0.
            yield return (Func<bool>)(() => ValoresArma.disparaSinBalas);
            game.KeyUp(Keys.Space);
            Assert.Equal(0, ValoresArma.balasCargador);

            // a reserve smaller than a magazine is all loaded, and the reserve stops at zero
            ValoresArma.numeroBalasRecamara = 2;
            foreach (object step in game.Tap(Keys.X)) yield return step;
            // With 2 in reserve and 5 missing, the reload loads 2 and leaves the reserve at 0, not
            // -3.
            yield return (Func<bool>)(() => ValoresArma.balasCargador == 2);
            Assert.Equal(0, ValoresArma.numeroBalasRecamara);
        }

        [Fact]
        public void RunningOutOfTimeIsGameOverWhichAfterItsWaitReturnsToTheMainMenu()
        {
            GameDriver.Play(OutOfTime, 120);
        }

        static IEnumerable<object> OutOfTime(GameDriver game)
        {
            foreach (object step in Range.StartGame(game)) yield return step;
            // Two seconds left lets the clock run out soon after play begins.
            PerfectShotGame.timeFase = TimeSpan.FromSeconds(2);
            yield return (Func<bool>)(() => Range.Get<bool>(Range.Game(game), "gameOver"));
            // Five seconds after game over the game screen is still on top.
            yield return 5.0;
            Assert.IsType<PerfectShotGame>(game.Top);
            // Afterwards the main menu is on top, with PressStart at the bottom of the stack.
            yield return game.OnTop<MenuJuego>();
            Assert.IsType<PressStart>(game.Screens.GetScreens()[0]);
        }

        [Fact]
        public void RunningOutOfAmmoWithTargetsStandingIsGameOver()
        {
            GameDriver.Play(OutOfAmmo, 120);
        }

        static IEnumerable<object> OutOfAmmo(GameDriver game)
        {
            foreach (object step in Range.StartGame(game)) yield return step;
            // With an empty reserve, only the 5 rounds already in the magazine remain.
            ValoresArma.numeroBalasRecamara = 0;
            // Four shots into the sky, all misses, leave one round in the magazine, and the game
            // goes on.
            for (int i = 0; i < 4; i++)
            {
                foreach (object step in Range.Shoot(game, new Vector3(0, 30, -40))) yield return step;
            }
            Assert.False(Range.Get<bool>(Range.Game(game), "gameOver"));
            // The fifth shot empties the magazine with nothing in reserve and targets still up.
            foreach (object step in Range.Shoot(game, new Vector3(0, 30, -40))) yield return step;
            Assert.True(Range.Get<bool>(Range.Game(game), "gameOver"));
        }

        [Fact]
        public void TheRingsScoreByDistanceFromTheCentre()
        {
            GameDriver.Play(Rings, 150);
        }

        static IEnumerable<object> Rings(GameDriver game)
        {
            foreach (object step in Range.StartGame(game)) yield return step;
            yield return (Func<bool>)(() => Range.Standing(game, 1) && Range.Standing(game, 7));
            // offsets[i] is how far right of a bullseye shot i lands, and points[i] is what that
            // shot scores; for example, 0.085 scores 900 and 0.48 scores 0.
            float[] offsets = { 0.085f, 0.18f, 0.22f, 0.26f, 0.35f, 0.44f, 0.48f };
            int[] points = { 900, 700, 600, 500, 300, 100, 0 };
            for (int i = 0; i < offsets.Length; i++)
            {
                int score = Range.Score(game);
                // Shot i aims at target 7 - i, so every ring uses a fresh standing target, from 7
                // down to 1.
                foreach (object step in Range.Shoot(game, Range.Bullseye(game, 7 - i) + new Vector3(offsets[i], 0, 0))) yield return step;
                Assert.Equal(points[i], Range.Score(game) - score);
                // every shot hit, even the one that scored nothing
                Assert.False(Range.Standing(game, 7 - i));
                if (i == 0)
                {
                    // hit again while it rises, the same target still scores by its rings
                    EntityDiana diana = Range.Target(game, 7);
                    // Waits until target 7, hit by the first shot, is lying down.
                    yield return (Func<bool>)(() => diana.estaSuelo);
                    score = Range.Score(game);
                    // The third argument sets target 7's _anguloDiana to 35 and its levantaDiana
                    // flag. The assertions then require the target to be knocked down (tumbaDiana
                    // or estaSuelo) and the score to rise.
                    foreach (object step in Range.Shoot(game, Range.Bullseye(game, 7), () => { diana._anguloDiana = 35; diana.levantaDiana = true; })) yield return step;
                    Assert.True(diana.tumbaDiana || diana.estaSuelo);
                    Assert.True(Range.Score(game) > score);
                }
            }
        }
            [Fact]
        public void CambiaFaseStepsThroughEveryPhaseAndStartsAgain()
        {
            // Runs in this process with no game. It calls cambiaFase ten times on a new
            // ControlFases and records the static _faseDiana after each call.
            ControlFases controlFases = new ControlFases();
            List<FasesDianas> phases = new List<FasesDianas>();
            for (int i = 0; i < 10; i++)
            {
                controlFases.cambiaFase();
                phases.Add(ControlFases._faseDiana);
            }
            // The tenth call gives LevantaTodas, after fin and reinicia, so the sequence starts
            // over at the phase before bonusRonda1.
            Assert.Equal(new[]
            {
                FasesDianas.bonusRonda1, FasesDianas.LevantaUna, FasesDianas.bonusRonda2, FasesDianas.LevantaTodasMovimiento,
                FasesDianas.bonusRonda3, FasesDianas.LevantaUnaMovimiento, FasesDianas.bonusRonda4, FasesDianas.fin,
                FasesDianas.reinicia, FasesDianas.LevantaTodas
            }, phases);
        }

        [Fact]
        public void TheFullVersionsBuildingStageRaisesFiguresScoresHeadShotsAndEndsAfterItsFigures()
        {
            GameDriver.Play(Building, 180);
        }

        static IEnumerable<object> Building(GameDriver game)
        {
            // Leaves trial mode, since this stage belongs to the full version.
            Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode = false;
            foreach (object step in Range.StartGame(game)) yield return step;
            // as if the stages before had been played: the fourth bonus round is over
            ParametrosJuego.level = 4;
            ControlFases._faseDiana = FasesDianas.bonusRonda4;
            Range.Stage(game).estatoFase1 = estadoFase1.fin;
            yield return (Func<bool>)(() => ControlFases._escenerario == Escenario.nivelEdificio && ControlFases._estadoFaseActual == EstadoFase.start);
            Assert.Equal(FasesDianas.fin, ControlFases._faseDiana);

            // figuras, read from the game's _fase2 field, holds the stage's EntityPose figures.
            EntityPose[] figures = Range.Get<EntityPose[]>(Range.Get<object>(Range.Game(game), "_fase2"), "figuras");
            // heights[k] is the head height of figure number k + 1, which is why it is indexed
            // below as heights[_numeroFigura - 1].
            float[] heights = { 2.0f, 1.45f, 1.35f, 1.95f };
            Func<EntityPose> standing = () => figures.FirstOrDefault(f => f.estaLevantado);
            // point aims at height y above a figure's PosicionInicio and 0.15 forward in Z.
            Func<EntityPose, float, Vector3> point = (f, y) => Range.Get<Vector3>(f, "PosicionInicio") + new Vector3(0, y, 0.15f);

            // a figure left alone falls after its time
            yield return (Func<bool>)(() => standing() != null);
            // Takes the first raised figure and waits for it to fall without being shot.
            EntityPose first = standing();
            yield return (Func<bool>)(() => first.estaSuelo);

            // a head shot scores 1000, a shot lower down 100 (each at a figure that has just risen)
            int score = Range.Score(game);
            EntityPose figure = null;
            // The assignment inside the lambda keeps the figure found on the frame its
            // levantaMuñeco flag was seen, so the next wait and the shot use that same figure.
            yield return (Func<bool>)(() => (figure = figures.FirstOrDefault(f => f.levantaMuñeco)) != null);
            yield return (Func<bool>)(() => figure.estaLevantado);
            // Aims 0.08 below the head height; for example, figure 1 is shot at y = 2.0 - 0.08 =
            // 1.92.
            foreach (object step in Range.Shoot(game, point(figure, heights[figure._numeroFigura - 1] - 0.08f))) yield return step;
            Assert.Equal(score + 1000, Range.Score(game));
            Assert.True(figure.tumbaMuñeco || figure.estaSuelo);
            yield return (Func<bool>)(() => (figure = figures.FirstOrDefault(f => f.levantaMuñeco)) != null);
            yield return (Func<bool>)(() => figure.estaLevantado);
            // y = 0.5 is low on the body and adds 100, for 1000 + 100 = 1100 in all.
            foreach (object step in Range.Shoot(game, point(figure, 0.5f))) yield return step;
            Assert.Equal(score + 1100, Range.Score(game));
            Assert.Equal(19, Range.Get<int>(Range.Game(game), "totalMuñecosTirados"));

            // the last figure of the stage ends it, and the game starts again from the first stage
            Range.Set(Range.Game(game), "totalMuñecosTirados", 1);
            yield return (Func<bool>)(() => (figure = figures.FirstOrDefault(f => f.levantaMuñeco)) != null);
            yield return (Func<bool>)(() => figure.estaLevantado);
            foreach (object step in Range.Shoot(game, point(figure, 0.5f))) yield return step;
            // transicionVisible arrives with the phase reset to LevantaTodas on the base scene.
            yield return (Func<bool>)(() => ControlFases._estadoFaseActual == EstadoFase.transicionVisible);
            Assert.Equal(FasesDianas.LevantaTodas, ControlFases._faseDiana);
            Assert.Equal(Escenario.nivelBase, ControlFases._escenerario);
            // past level 5 a new round starts, which unlocks the sv98 with its banner
            Assert.Equal(2, ParametrosJuego.ronda);
            yield return null;
            Assert.Equal(0, ParametrosJuego.armasBloqueadas[2]);
            Assert.True(ParametrosJuego.dibujaLogroActivo);
        }

        [Fact]
        public void InPerfectShotModeEveryShotThatIsNotPerfectCostsALife()
        {
            GameDriver.Play(Lives, 150);
        }

        static IEnumerable<object> Lives(GameDriver game)
        {
            Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode = false;
            // Starts in the mode chosen by perfectShot: true, where the player has lives.
            foreach (object step in Range.StartGame(game, perfectShot: true)) yield return step;
            object jugador = Range.Get<object>(Range.Game(game), "jugador");
            Assert.Equal(3, Range.Get<int>(jugador, "vidas"));
            yield return (Func<bool>)(() => Range.Standing(game, 7) && Range.Standing(game, 6));

            // A perfect costs no life.
            foreach (object step in Range.Shoot(game, Range.Bullseye(game, 7))) yield return step;
            Assert.Equal(3, Range.Get<int>(jugador, "vidas"));
            // At 0.2 off centre the shot still hits a ring (Rings scores 0.18 and 0.22), but it is
            // not a perfect and costs a life.
            foreach (object step in Range.Shoot(game, Range.Bullseye(game, 6) + new Vector3(0.2f, 0, 0))) yield return step;
            Assert.Equal(2, Range.Get<int>(jugador, "vidas"));
            // A miss also costs a life, leaving one, which is not yet game over.
            foreach (object step in Range.Shoot(game, new Vector3(0, 30, -40))) yield return step;
            Assert.Equal(1, Range.Get<int>(jugador, "vidas"));
            Assert.False(Range.Get<bool>(Range.Game(game), "gameOver"));

            // reaching level 3 in this mode unlocks the m82a1 with its banner
            ParametrosJuego.level = 3;
            // Two frames give the game time to react to level 3.
            yield return null;
            yield return null;
            Assert.Equal(0, ParametrosJuego.armasBloqueadas[3]);
            Assert.True(ParametrosJuego.dibujaLogroActivo);

            // Losing the last life ends the game.
            foreach (object step in Range.Shoot(game, new Vector3(0, 30, -40))) yield return step;
            Assert.True(Range.Get<bool>(Range.Game(game), "gameOver"));
        }
    }
}
