using System;
using Microsoft.Xna.Framework;

namespace PerfectShot
{
    /// <summary>
    /// Una pantalla del juego (menu, juego, carga...). El ScreenManager la actualiza, le pasa la
    /// entrada cuando tiene el foco y la dibuja mientras no este oculta.
    /// </summary>
    public abstract class GameScreen
    {
        #region Propiedades

        /// <summary>
        /// A popup leaves the screens below it uncovered, so they do not transition off.
        /// </summary>
        public bool IsPopup { get; protected set; }

        public TimeSpan TransitionOnTime { get; protected set; }

        public TimeSpan TransitionOffTime { get; protected set; }

        /// <summary>
        /// 0 when the screen is fully shown, 1 when it is fully transitioned off.
        /// </summary>
        public float TransitionPosition { get; protected set; }

        public float TransitionAlpha
        {
            get { return 1f - TransitionPosition; }
        }

        public ScreenState ScreenState { get; protected set; }

        /// <summary>
        /// Set by ExitScreen: the screen transitions off and then removes itself.
        /// </summary>
        public bool IsExiting { get; protected internal set; }

        /// <summary>
        /// True while the screen is shown and no other screen has the focus.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return !otherScreenHasFocus &&
                       (ScreenState == ScreenState.TransitionOn || ScreenState == ScreenState.Active);
            }
        }

        bool otherScreenHasFocus;

        public ScreenManager ScreenManager { get; internal set; }

        /// <summary>
        /// The player whose input this screen takes; null takes input from any player.
        /// </summary>
        public PlayerIndex? ControllingPlayer { get; internal set; }

        #endregion

        #region Metodos

        public GameScreen()
        {
            TransitionPosition = 1;
            ScreenState = ScreenState.TransitionOn;
        }

        public virtual void LoadContent() { }

        public virtual void UnloadContent() { }

        /// <summary>
        /// Runs the transitions; called every frame whatever the screen's state.
        /// </summary>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            this.otherScreenHasFocus = otherScreenHasFocus;

            if (IsExiting)
            {
                ScreenState = ScreenState.TransitionOff;
                if (!UpdateTransition(gameTime, TransitionOffTime, 1))
                {
                    // terminada la transicion, la pantalla se quita
                    ScreenManager.RemoveScreen(this);
                }
            }
            else if (coveredByOtherScreen)
            {
                ScreenState = UpdateTransition(gameTime, TransitionOffTime, 1) ? ScreenState.TransitionOff : ScreenState.Hidden;
            }
            else
            {
                ScreenState = UpdateTransition(gameTime, TransitionOnTime, -1) ? ScreenState.TransitionOn : ScreenState.Active;
            }
        }

        /// <summary>
        /// Moves TransitionPosition towards its end; returns false once it is there.
        /// </summary>
        bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            float transitionDelta = time == TimeSpan.Zero ? 1 :
                (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);

            TransitionPosition += transitionDelta * direction;

            if ((direction < 0 && TransitionPosition <= 0) || (direction > 0 && TransitionPosition >= 1))
            {
                TransitionPosition = MathHelper.Clamp(TransitionPosition, 0, 1);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only called on the screen that has the focus.
        /// </summary>
        public virtual void HandleInput(InputState input) { }

        public virtual void Draw(GameTime gameTime) { }

        /// <summary>
        /// Starts the screen's transition off; it is removed once the transition ends, or at once
        /// when it has none.
        /// </summary>
        public void ExitScreen()
        {
            if (TransitionOffTime == TimeSpan.Zero)
            {
                ScreenManager.RemoveScreen(this);
            }
            else
            {
                IsExiting = true;
            }
        }

        #endregion
    }
}
