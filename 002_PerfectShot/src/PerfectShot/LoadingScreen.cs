using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PerfectShot
{
    /// <summary>
    /// La clase LoadingScreen es usada por las pantallas en las que se debe cargar algun contenido. Esta clase 
    /// muestra una pantalla de charging mientas que lo que se esta cargando(cargadores, armas, objetos...)
    /// se procesan.
    /// </summary>
    class LoadingScreen : GameScreen
    {
        #region Campos

        /// <summary>
        /// loadingIsSlow decides both whether a background thread is used and whether Draw shows
        /// anything.
        /// </summary>
        bool loadingIsSlow;
        bool otherScreensAreGone;

        GameScreen[] screensToLoad;

        Thread backgroundThread;
        EventWaitHandle backgroundThreadExit;

        GraphicsDevice graphicsDevice;
        GameTime loadStartTime;
        TimeSpan loadAnimationTimer;

        // esto es para lo que se dibuja
        Texture2D fondo;
        ContentManager content;
        #endregion
        
        public override void LoadContent()
        {

            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            fondo = content.Load<Texture2D>("Textures/Fondo");
        }
        
        /// <summary>
        /// The constructor is private; screens are loaded through the static Load method.
        /// </summary>
        LoadingScreen(ScreenManager screenManager, bool loadingIsSlow, GameScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);

            if (loadingIsSlow)
            {
                // The thread and its exit event exist only for slow loads. Update checks
                // backgroundThread for null before using either.
                backgroundThread = new Thread(BackgroundWorkerThread);
                backgroundThreadExit = new ManualResetEvent(false);
                graphicsDevice = screenManager.GraphicsDevice;

            }
            
        }

        /// <summary>
        /// Me activa la pantalla de LoadingScreen y pone en exit los otros (a la vez que los muestra si los 
        /// estan cargando)
        /// </summary>
        public static void Load(ScreenManager screenManager, bool loadingIsSlow,
                                PlayerIndex? controllingPlayer,
                                params GameScreen[] screensToLoad)
        {
            // salir de las anteriores
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            // inizalizar el loading screen
            LoadingScreen loadingScreen = new LoadingScreen(screenManager,
                                                            loadingIsSlow,
                                                            screensToLoad);

            // The loading screen is added after every existing screen has been told to exit. Draw
            // waits until it is the only screen left, then Update hands over.
            screenManager.AddScreen(loadingScreen, controllingPlayer);
            
        }
        


        /// <summary>
        /// Actualiza la posicion de la pantalla y muestra las nuevas si se han termiando de cargar
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (otherScreensAreGone)
            {
                if (backgroundThread != null)
                {
                    // This must be set before Start, because GetGameTime reads loadStartTime on
                    // the worker thread.
                    loadStartTime = gameTime;
                    // Mostrar si es necesario la pantalla final
                    backgroundThread.Start();
                }

                // The loading screen is removed first, then the target screens are added.
                ScreenManager.RemoveScreen(this);

                foreach (GameScreen screen in screensToLoad)
                {
                    // Null entries in screensToLoad are skipped.
                    if (screen != null)
                    {
                        ScreenManager.AddScreen(screen, ControllingPlayer);
                    }
                }

                if (backgroundThread != null)
                {
                    // Set ends the thread's wait loop. Join then blocks until its last frame is
                    // done, so the thread never draws after normal updates resume.
                    backgroundThreadExit.Set();
                    backgroundThread.Join();
                }

                // Poner a cero los elapsedTime para que no me quemen los
                // actualizados tras el loading
                ScreenManager.Game.ResetElapsedTime();
            }
        }


        /// <summary>
        /// Dibuja la pantalla de carga y detecta cuando las demas pantallas ya han salido
        /// </summary>

        public override void Draw(GameTime gameTime)
        {

            // Being active while it is the only screen means every earlier screen has finished
            // exiting.
            if ((ScreenState == ScreenState.Active) &&
                (ScreenManager.GetScreens().Length == 1))
            {
                otherScreensAreGone = true;
            }

            if (loadingIsSlow)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                SpriteFont font = ScreenManager.Font;

                string message = "Loading";

                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);

                Vector2 textSize = font.MeasureString(message);
                Vector2 textPosition = new Vector2(900, 600);

                Color textColor = Color.White * TransitionAlpha;

                // animacion de la carga en pintallas
                loadAnimationTimer += gameTime.ElapsedGameTime;

                // Five dots are added per second, cycling from 0 to 9. At 1.3 s there are 6 dots,
                // and at 2 s the count is back to 0.
                int num = (int)(loadAnimationTimer.TotalSeconds * 5) % 10;

                message += new string('.', num);

                Rectangle fullScreen = new Rectangle(0, 0, viewport.Width, viewport.Height);

                // Dibujo la pantalla
                spriteBatch.Begin();
                spriteBatch.Draw(fondo, fullScreen, new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha));
                spriteBatch.DrawString(font, message, textPosition, textColor);
                spriteBatch.DrawString(font, " the trigger must be pulled slowly if you want a good shot.", new Vector2(100, 550), textColor);
                spriteBatch.End();
            }
        }


        /// <summary>
        /// Hilo en segundo plano que redibuja la animacion de carga mientras se cargan las pantallas
        /// </summary>
        private void BackgroundWorkerThread()
        {
            // tiempo real entre dos llamadas a draw
            long previousTimestamp = Stopwatch.GetTimestamp();

            // WaitOne(33) returns false on timeout, so the loop redraws about every 33 ms until
            // the exit event is set.
            while (!backgroundThreadExit.WaitOne(33))
            {
                GameTime gameTime = GetGameTime(ref previousTimestamp);

                // dibuja la pantalla
                DrawLoadAnimation(gameTime);
            }
        }

        private GameTime GetGameTime(ref long previousTimestamp)
        {
            long currentTimestamp = Stopwatch.GetTimestamp();
            long timeSinceLastDraw = currentTimestamp - previousTimestamp;
            previousTimestamp = currentTimestamp;

            // Converts Stopwatch ticks to TimeSpan ticks. At a frequency of 10,000,000, 330,000
            // ticks give 33 ms.
            TimeSpan elapsedTime = TimeSpan.FromTicks(timeSinceLastDraw * TimeSpan.TicksPerSecond / Stopwatch.Frequency);

            // TotalGameTime is the load start plus only this frame's gap, not a running sum.
            return new GameTime(loadStartTime.TotalGameTime + elapsedTime, elapsedTime);
        }
        
        private void DrawLoadAnimation(GameTime gameTime)
        {
            // Once the device is gone or has been cleared after a failure, the thread stops
            // drawing but keeps looping until told to exit.
            if (graphicsDevice == null || graphicsDevice.IsDisposed)
                return;

            // Any exception sets graphicsDevice to null, which turns off further drawing from the
            // thread without ending the load.
            try
            {
                graphicsDevice.Clear(Color.Black);
                // Draw runs here on the worker thread, so loadAnimationTimer is advanced from this
                // thread while the load is in progress.
                Draw(gameTime);
                graphicsDevice.Present();
            }
            catch
            {
                graphicsDevice = null;
            }
        }
    }
}
