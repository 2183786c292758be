// Stand-in for the console's gamepad, a device that is not plugged in here. Where no pad is
// present, it attaches a virtual game controller through SDL (the same SDL library that MonoGame
// loaded) and sets its sticks, triggers and buttons from the keyboard each frame, so the game,
// which reads GamePad.GetState, can be played with keys. The keys are listed in README.md.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Stubs
{
    public unsafe class VirtualGamePad : GameComponent
    {
        const short AxisMin = short.MinValue;
        const short AxisMax = short.MaxValue;

        // SDL's button order for a virtual game controller.
        static readonly Keys[] buttonKeys =
        {
            Keys.Enter,      // A
            Keys.Back,       // B
            Keys.X,          // X
            Keys.Y,          // Y
            Keys.Tab,        // Back
            Keys.None,       // Guide
            Keys.P,          // Start
            Keys.LeftShift,  // left stick
            Keys.None,       // right stick
            Keys.Q,          // left shoulder
            Keys.E,          // right shoulder
            Keys.Up,         // DPad up
            Keys.Down,       // DPad down
            Keys.Left,       // DPad left
            Keys.Right       // DPad right
        };

        readonly delegate* unmanaged[Cdecl]<IntPtr, int, short, int> setAxis;
        readonly delegate* unmanaged[Cdecl]<IntPtr, int, byte, int> setButton;
        readonly delegate* unmanaged[Cdecl]<void> update;
        readonly IntPtr joystick;

        /// <summary>How far the right trigger is pulled, from 0 to 1.</summary>
        float rightTrigger;

        public VirtualGamePad(Game game)
            : base(game)
        {
            UpdateOrder = -1;
            IntPtr sdl = (IntPtr)typeof(Game).Assembly.GetType("Sdl").GetField("NativeLibrary").GetValue(null);
            var numJoysticks = (delegate* unmanaged[Cdecl]<int>)NativeLibrary.GetExport(sdl, "SDL_NumJoysticks");
            if (numJoysticks() > 0)
            {
                return;
            }
            var attachVirtual = (delegate* unmanaged[Cdecl]<int, int, int, int, int>)NativeLibrary.GetExport(sdl, "SDL_JoystickAttachVirtual");
            var open = (delegate* unmanaged[Cdecl]<int, IntPtr>)NativeLibrary.GetExport(sdl, "SDL_JoystickOpen");
            setAxis = (delegate* unmanaged[Cdecl]<IntPtr, int, short, int>)NativeLibrary.GetExport(sdl, "SDL_JoystickSetVirtualAxis");
            setButton = (delegate* unmanaged[Cdecl]<IntPtr, int, byte, int>)NativeLibrary.GetExport(sdl, "SDL_JoystickSetVirtualButton");
            update = (delegate* unmanaged[Cdecl]<void>)NativeLibrary.GetExport(sdl, "SDL_JoystickUpdate");
            // 1 is SDL_JOYSTICK_TYPE_GAMECONTROLLER: six axes, fifteen buttons, no hats.
            joystick = open(attachVirtual(1, 6, buttonKeys.Length, 0));
        }

        public override void Update(GameTime gameTime)
        {
            if (joystick == IntPtr.Zero)
            {
                return;
            }
            KeyboardState keys = Keyboard.GetState();

            // The trigger is squeezed gradually while Space is held, as a finger would: full pull
            // takes a second, and at most a twentieth of it between two frames. It springs back
            // when Space is let go.
            float squeeze = Math.Min((float)gameTime.ElapsedGameTime.TotalSeconds, 0.05f);
            rightTrigger = keys.IsKeyDown(Keys.Space) ? Math.Min(1f, rightTrigger + squeeze) : 0f;

            // Axes: left X, left Y, right X, right Y, left trigger, right trigger. SDL's Y grows
            // downwards and a trigger at rest is at the axis minimum.
            setAxis(joystick, 0, 0);
            setAxis(joystick, 1, 0);
            setAxis(joystick, 2, Direction(keys, Keys.Left, Keys.Right));
            setAxis(joystick, 3, Direction(keys, Keys.Up, Keys.Down));
            setAxis(joystick, 4, keys.IsKeyDown(Keys.Z) ? AxisMax : AxisMin);
            setAxis(joystick, 5, (short)(AxisMin + (int)(rightTrigger * (AxisMax - AxisMin))));
            for (int i = 0; i < buttonKeys.Length; i++)
            {
                setButton(joystick, i, (byte)(buttonKeys[i] != Keys.None && keys.IsKeyDown(buttonKeys[i]) ? 1 : 0));
            }
            update();
        }

        static short Direction(KeyboardState keys, Keys negative, Keys positive)
        {
            return keys.IsKeyDown(negative) ? AxisMin : keys.IsKeyDown(positive) ? AxisMax : (short)0;
        }
    }
}
