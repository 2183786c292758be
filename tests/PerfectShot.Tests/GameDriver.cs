// Test helper: runs the real game as Program does (Game1 with the gamepad stand-in) under a
// script. The script presses keys through SDL's event queue, as a player's keyboard would, and
// waits on what the game shows.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using PerfectShot;
using Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PerfectShot.Tests
{
    /// <summary>
    /// A script step: yield null to wait a frame, a number to wait that many seconds, or a
    /// Func&lt;bool&gt; to wait until it holds.
    /// </summary>
    unsafe class GameDriver : GameComponent
    {
        static readonly delegate* unmanaged[Cdecl]<byte*, int> pushEvent = (delegate* unmanaged[Cdecl]<byte*, int>)
            NativeLibrary.GetExport((IntPtr)typeof(Game).Assembly.GetType("Sdl").GetField("NativeLibrary").GetValue(null), "SDL_PushEvent");

        readonly IEnumerator<object> steps;
        readonly DateTime deadline;
        double waitSeconds;
        Func<bool> waitUntil;
        Exception failure;

        GameDriver(Game1 game, Func<GameDriver, IEnumerable<object>> script, int timeoutSeconds)
            : base(game)
        {
            Game = game;
            steps = script(this).GetEnumerator();
            deadline = DateTime.Now.AddSeconds(timeoutSeconds);
        }

        public new Game1 Game { get; private set; }

        /// <summary>
        /// Runs the script, a static method, in a new test process, so that each game starts
        /// afresh: the game's statics are new and SDL can only start one window per process here.
        /// </summary>
        public static void Play(Func<GameDriver, IEnumerable<object>> script, int timeoutSeconds = 120)
        {
            MethodInfo method = script.Method;
            ProcessStartInfo start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.ArgumentList.Add(typeof(GameDriver).Assembly.Location);
            start.ArgumentList.Add(method.DeclaringType.FullName);
            start.ArgumentList.Add(method.Name);
            start.ArgumentList.Add(timeoutSeconds.ToString());
            using (Process child = Process.Start(start))
            {
                Task<string> output = child.StandardOutput.ReadToEndAsync();
                string errors = child.StandardError.ReadToEnd();
                child.WaitForExit();
                Assert.True(child.ExitCode == 0, output.Result + errors);
            }
        }

        /// <summary>
        /// The test process's entry point for Play's child: runs the named script here.
        /// </summary>
        static int Main(string[] args)
        {
            MethodInfo method = Type.GetType(args[0]).GetMethod(args[1], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            Func<GameDriver, IEnumerable<object>> script = (Func<GameDriver, IEnumerable<object>>)method.CreateDelegate(typeof(Func<GameDriver, IEnumerable<object>>));
            try
            {
                PlayHere(script, int.Parse(args[2]));
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return 1;
            }
        }

        /// <summary>
        /// Starts the game with a fresh save folder and runs the script to its end.
        /// </summary>
        static void PlayHere(Func<GameDriver, IEnumerable<object>> script, int timeoutSeconds)
        {
            string saves = Path.Combine(Path.GetTempPath(), "perfectshot-tests", Guid.NewGuid().ToString());
            Environment.SetEnvironmentVariable("PERFECTSHOT_SAVE_DIR", saves);
            using (Game1 game = new Game1())
            {
                game.Components.Add(new VirtualGamePad(game));
                GameDriver driver = new GameDriver(game, script, timeoutSeconds);
                game.Components.Add(driver);
                game.Run();
                if (driver.failure != null)
                {
                    throw new Exception("The script failed", driver.failure);
                }
            }
        }

        public ScreenManager Screens
        {
            get { return Game.Components.OfType<ScreenManager>().First(); }
        }

        /// <summary>
        /// The screen on top, or the first screen of type T.
        /// </summary>
        public GameScreen Top
        {
            get { return Screens.GetScreens().LastOrDefault(); }
        }

        public T Screen<T>() where T : GameScreen
        {
            return Screens.GetScreens().OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Waits until a screen of type T is on top and fully shown.
        /// </summary>
        public Func<bool> OnTop<T>() where T : GameScreen
        {
            return () => Top is T && Top.ScreenState == ScreenState.Active;
        }

        public override void Update(GameTime gameTime)
        {
            try
            {
                if (DateTime.Now > deadline)
                {
                    throw new TimeoutException("The script did not end in time; top screen: " + Top);
                }
                if (waitSeconds > 0)
                {
                    waitSeconds -= gameTime.ElapsedGameTime.TotalSeconds;
                    return;
                }
                if (waitUntil != null && !waitUntil())
                {
                    return;
                }
                waitUntil = null;
                if (!steps.MoveNext())
                {
                    Game.Exit();
                    return;
                }
                if (steps.Current is Func<bool>)
                {
                    waitUntil = (Func<bool>)steps.Current;
                }
                else if (steps.Current != null)
                {
                    waitSeconds = Convert.ToDouble(steps.Current);
                }
            }
            catch (Exception e)
            {
                failure = e;
                Game.Exit();
            }
        }

        public void KeyDown(Keys key)
        {
            PushKey(0x300, key);
        }

        public void KeyUp(Keys key)
        {
            PushKey(0x301, key);
        }

        /// <summary>
        /// Presses and releases a key, leaving the game two frames to see each.
        /// </summary>
        public IEnumerable<object> Tap(Keys key)
        {
            KeyDown(key);
            yield return null;
            yield return null;
            KeyUp(key);
            yield return null;
            yield return null;
        }

        /// <summary>
        /// Holds a key for a while, as a player squeezing the trigger.
        /// </summary>
        public IEnumerable<object> Hold(Keys key, double seconds)
        {
            KeyDown(key);
            yield return seconds;
            KeyUp(key);
            yield return null;
        }

        /// <summary>
        /// Pushes an SDL_KEYDOWN or SDL_KEYUP event with the key's SDL keycode.
        /// </summary>
        static void PushKey(uint type, Keys key)
        {
            int sym;
            switch (key)
            {
                case Keys.Up: sym = 0x40000052; break;
                case Keys.Down: sym = 0x40000051; break;
                case Keys.Left: sym = 0x40000050; break;
                case Keys.Right: sym = 0x4000004F; break;
                case Keys.LeftShift: sym = 0x400000E1; break;
                case Keys.Back: sym = 8; break;
                default: sym = key >= Keys.A && key <= Keys.Z ? 'a' + (key - Keys.A) : (int)key; break;
            }
            byte* sdlEvent = stackalloc byte[56];
            new Span<byte>(sdlEvent, 56).Clear();
            *(uint*)sdlEvent = type;
            sdlEvent[12] = (byte)(type == 0x300 ? 1 : 0);
            *(int*)(sdlEvent + 20) = sym;
            pushEvent(sdlEvent);
        }
    }
}
