// Test helper: plays the range as a player would, through the screens and the gamepad
// stand-in's keys. Aiming sets the player's aim angles straight, as a steady hand on the stick
// would; everything else goes through the game's own code.
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using RREngine.RREngineCamera;

namespace PerfectShot.Tests
{
    static class Range
    {
        public static T Get<T>(object target, string field)
        {
            return (T)Field(target, field).GetValue(target);
        }

        public static void Set(object target, string field, object value)
        {
            Field(target, field).SetValue(target, value);
        }

        static FieldInfo Field(object target, string name)
        {
            for (Type type = target.GetType(); ; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null)
                {
                    return field;
                }
            }
        }

        public static PerfectShotGame Game(GameDriver game)
        {
            return game.Screen<PerfectShotGame>();
        }

        public static int Score(GameDriver game)
        {
            return Get<int>(Game(game), "scoreJugador");
        }

        public static Fase1 Stage(GameDriver game)
        {
            return Get<Fase1>(Game(game), "_fase1");
        }

        public static EntityDiana Target(GameDriver game, int number)
        {
            return Get<EntityDiana>(Stage(game), "diana" + number);
        }

        /// <summary>
        /// The middle of a target's face, where the rings are centred.
        /// </summary>
        public static Vector3 Bullseye(GameDriver game, int number)
        {
            EntityDiana diana = Target(game, number);
            return new Vector3(diana._posicionDiana.X + diana.movimientoX, diana._posicionDiana.Y + 1.447f, diana._posicionDiana.Z - 0.0175f);
        }

        public static bool Standing(GameDriver game, int number)
        {
            return Target(game, number)._anguloDiana == 0;
        }

        /// <summary>
        /// From the splash screens to the main menu.
        /// </summary>
        public static IEnumerable<object> ToMainMenu(GameDriver game)
        {
            yield return game.OnTop<PressStart>();
            foreach (object step in game.Tap(Keys.Enter)) yield return step;
            yield return game.OnTop<MenuJuego>();
        }

        /// <summary>
        /// From the start screen to a started game, through the menus.
        /// </summary>
        public static IEnumerable<object> StartGame(GameDriver game, bool perfectShot = false, int weaponsRight = 0)
        {
            foreach (object step in ToMainMenu(game)) yield return step;
            foreach (object step in game.Tap(Keys.Enter)) yield return step;
            yield return game.OnTop<MenuModoJuego>();
            if (perfectShot)
            {
                foreach (object step in game.Tap(Keys.Down)) yield return step;
            }
            foreach (object step in game.Tap(Keys.Enter)) yield return step;
            yield return game.OnTop<MenuSelecArma>();
            for (int i = 0; i < weaponsRight; i++)
            {
                foreach (object step in game.Tap(Keys.Right)) yield return step;
            }
            foreach (object step in game.Tap(Keys.Enter)) yield return step;
            yield return (Func<bool>)(() => game.Top is PerfectShotGame && ControlFases._estadoFaseActual == EstadoFase.start);
        }

        /// <summary>
        /// Turns the player's aim to the point, from where the camera stands.
        /// </summary>
        public static void Aim(GameDriver game, Vector3 point)
        {
            Vector3 d = point - RRManagerCamara.CamaraActiva.GetWorldVector(3);
            object jugador = Get<object>(Game(game), "jugador");
            Set(jugador, "_yaw", (float)Math.Atan2(d.X, -d.Z));
            Set(jugador, "_pitch", (float)Math.Asin(-d.Y / d.Length()));
        }

        /// <summary>
        /// One well-taken shot: scope while holding the breath, so the sight is still, squeeze
        /// the trigger slowly, let go of everything and wait for the recoil to pass. An empty
        /// magazine is reloaded first. nearlyPulled, when given, runs a few frames before the shot.
        /// </summary>
        public static IEnumerable<object> Shoot(GameDriver game, Vector3 point, Action nearlyPulled = null)
        {
            if (ValoresArma.balasCargador == 0 && ValoresArma.numeroBalasRecamara > 0)
            {
                foreach (object step in game.Tap(Keys.X)) yield return step;
                yield return (Func<bool>)(() => ValoresArma.balasCargador > 0);
            }
            game.KeyDown(Keys.Z);
            game.KeyDown(Keys.LeftShift);
            yield return null;
            yield return null;
            Aim(game, point);
            game.KeyDown(Keys.Space);
            if (nearlyPulled != null)
            {
                yield return (Func<bool>)(() => GamePad.GetState(PlayerIndex.One).Triggers.Right >= 0.95f);
                nearlyPulled();
            }
            // fired when the trigger is fully pulled; the game takes the shot on the next frame
            yield return (Func<bool>)(() => ValoresArma.sueltaGatillo || ValoresArma.sinBalas);
            yield return null;
            yield return null;
            game.KeyUp(Keys.Space);
            game.KeyUp(Keys.LeftShift);
            game.KeyUp(Keys.Z);
            PerfectShotGame screen = Game(game);
            object jugador = Get<object>(screen, "jugador");
            // (the recoil stays frozen while a stage's score screen or the game over shows)
            yield return (Func<bool>)(() => !Get<bool>(jugador, "retrocesoActivo") || ControlFases._estadoFaseActual != EstadoFase.start || Get<bool>(screen, "gameOver"));
            yield return null;
        }
    }
}
