using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PerfectShot
{
    /// <summary>
    /// Gestiona la pila de pantallas: las carga, las actualiza, les pasa la entrada y las dibuja
    /// en orden. Only the top screen that is shown gets the input.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        #region Campos

        List<GameScreen> screens = new List<GameScreen>();
        List<GameScreen> screensToUpdate = new List<GameScreen>();

        InputState input = new InputState();

        Texture2D blankTexture;

        bool isInitialized;

        /// <summary>
        /// What the game was built with, for screens that build a game screen (PerfectShotGame).
        /// </summary>
        public Game _game;
        public GameServiceContainer _service;
        public ContentManager _content;
        public GraphicsDeviceManager _graphics;

        #endregion

        #region Propiedades

        /// <summary>
        /// Shared by every screen, so that they need not make their own.
        /// </summary>
        public SpriteBatch SpriteBatch { get; private set; }

        public SpriteFont Font { get; private set; }

        #endregion

        public ScreenManager(Game game, GameServiceContainer service, ContentManager content, GraphicsDeviceManager graphics)
            : base(game)
        {
            _game = game;
            _service = service;
            _content = content;
            _graphics = graphics;
        }

        public override void Initialize()
        {
            base.Initialize();
            isInitialized = true;
        }

        /// <summary>
        /// Loads the shared resources, then every screen added before the device was ready.
        /// </summary>
        protected override void LoadContent()
        {
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            Font = _content.Load<SpriteFont>("Fonts/fonts");
            blankTexture = _content.Load<Texture2D>("Textures/blank");

            foreach (GameScreen screen in screens)
            {
                screen.LoadContent();
            }
        }

        protected override void UnloadContent()
        {
            foreach (GameScreen screen in screens)
            {
                screen.UnloadContent();
            }
        }

        public override void Update(GameTime gameTime)
        {
            input.Update();

            // A copy, so screens can add or remove screens while this runs.
            screensToUpdate.Clear();
            screensToUpdate.AddRange(screens);

            bool otherScreenHasFocus = false;
            bool coveredByOtherScreen = false;

            // From the top screen down.
            while (screensToUpdate.Count > 0)
            {
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.TransitionOn || screen.ScreenState == ScreenState.Active)
                {
                    // The first shown screen takes the input; the ones below lose the focus.
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);
                        otherScreenHasFocus = true;
                    }

                    // A screen that is not a popup covers the ones below it.
                    if (!screen.IsPopup)
                    {
                        coveredByOtherScreen = true;
                    }
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (GameScreen screen in screens)
            {
                if (screen.ScreenState != ScreenState.Hidden)
                {
                    screen.Draw(gameTime);
                }
            }
        }

        /// <summary>
        /// Adds a screen on top; its content is loaded at once, or with the manager's own when
        /// the device is not ready yet.
        /// </summary>
        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            screen.IsExiting = false;

            if (isInitialized)
            {
                screen.LoadContent();
            }

            screens.Add(screen);
        }

        /// <summary>
        /// Removes a screen at once, without a transition (ExitScreen gives one).
        /// </summary>
        public void RemoveScreen(GameScreen screen)
        {
            if (isInitialized)
            {
                screen.UnloadContent();
            }

            screens.Remove(screen);
            screensToUpdate.Remove(screen);
        }

        /// <summary>
        /// A copy of the screens, bottom first.
        /// </summary>
        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }

        /// <summary>
        /// Darkens the whole back buffer; alpha 1 is fully black.
        /// </summary>
        public void FadeBackBufferToBlack(float alpha)
        {
            Viewport viewport = GraphicsDevice.Viewport;

            SpriteBatch.Begin();
            SpriteBatch.Draw(blankTexture, new Rectangle(0, 0, viewport.Width, viewport.Height), Color.Black * alpha);
            SpriteBatch.End();
        }
    }
}
