// Stand-in for XNA 3.1's game pads (Microsoft.Xna.Framework.Input). The four pads are read from
// standard input, one line a step: Start Back A B X Y Up Down Left Right LeftTrigger RightTrigger
// LeftStick=x,y RightStick=x,y, each pressed on pad 1 or, behind p2: p3: p4:, on that pad; *N holds
// the line for N frames.
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework.Input
{
    public enum ButtonState { Released, Pressed }

    public struct GamePadButtons
    {
        public ButtonState Start { get; internal set; }
        public ButtonState Back { get; internal set; }
        public ButtonState A { get; internal set; }
        public ButtonState B { get; internal set; }
        public ButtonState X { get; internal set; }
        public ButtonState Y { get; internal set; }
    }

    public struct GamePadDPad
    {
        public ButtonState Up { get; internal set; }
        public ButtonState Down { get; internal set; }
        public ButtonState Left { get; internal set; }
        public ButtonState Right { get; internal set; }
    }

    public struct GamePadThumbSticks
    {
        public Vector2 Left { get; internal set; }
        public Vector2 Right { get; internal set; }
    }

    public struct GamePadTriggers
    {
        public float Left { get; internal set; }
        public float Right { get; internal set; }
    }

    public struct GamePadState
    {
        public GamePadButtons Buttons { get; internal set; }
        public GamePadDPad DPad { get; internal set; }
        public GamePadThumbSticks ThumbSticks { get; internal set; }
        public GamePadTriggers Triggers { get; internal set; }
    }

    public static class GamePad
    {
        static GamePadState[] states = new GamePadState[4];

        /// <summary>
        /// Reads no device. It gives the state the last ReadLine call stored, which is all released
        /// and centred before the first line, whereas XNA's reads the pad itself.
        /// </summary>
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return states[(int)playerIndex];
        }

        /// <summary>
        /// Ignores its arguments, moves no motor and always returns true. XNA's sets the pad's
        /// motors and returns false when the pad can't take the request.
        /// </summary>
        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            return true;
        }

        /// <summary>
        /// Sets the four pads from one line of input and gives the number of frames to hold them.
        /// </summary>
        internal static int ReadLine(string line)
        {
            GamePadButtons[] buttons = new GamePadButtons[4];
            GamePadDPad[] dPads = new GamePadDPad[4];
            GamePadThumbSticks[] thumbSticks = new GamePadThumbSticks[4];
            GamePadTriggers[] triggers = new GamePadTriggers[4];
            int frames = 1;

            foreach (string word in line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string token = word;
                int pad = 0;
                if (token.Length > 3 && token[0] == 'p' && token[2] == ':' && token[1] >= '2' && token[1] <= '4')
                {
                    pad = token[1] - '1';
                    token = token.Substring(3);
                }

                if (token.StartsWith("*"))
                    frames = int.Parse(token.Substring(1), CultureInfo.InvariantCulture);
                else if (token == "Start") buttons[pad].Start = ButtonState.Pressed;
                else if (token == "Back") buttons[pad].Back = ButtonState.Pressed;
                else if (token == "A") buttons[pad].A = ButtonState.Pressed;
                else if (token == "B") buttons[pad].B = ButtonState.Pressed;
                else if (token == "X") buttons[pad].X = ButtonState.Pressed;
                else if (token == "Y") buttons[pad].Y = ButtonState.Pressed;
                else if (token == "Up") dPads[pad].Up = ButtonState.Pressed;
                else if (token == "Down") dPads[pad].Down = ButtonState.Pressed;
                else if (token == "Left") dPads[pad].Left = ButtonState.Pressed;
                else if (token == "Right") dPads[pad].Right = ButtonState.Pressed;
                else if (token == "LeftTrigger") triggers[pad].Left = 1f;
                else if (token == "RightTrigger") triggers[pad].Right = 1f;
                else if (token.StartsWith("LeftStick=")) thumbSticks[pad].Left = ReadStick(token);
                else if (token.StartsWith("RightStick=")) thumbSticks[pad].Right = ReadStick(token);
                else Console.Error.WriteLine("unknown input: " + word);
            }

            // Each call replaces the states of all four pads, so a pad the line doesn't name reads
            // released and centred, and nothing carries over from the line before.
            for (int i = 0; i < 4; i++)
            {
                GamePadState state = new GamePadState();
                state.Buttons = buttons[i];
                state.DPad = dPads[i];
                state.ThumbSticks = thumbSticks[i];
                state.Triggers = triggers[i];
                states[i] = state;
            }
            return frames;
        }

        static Vector2 ReadStick(string token)
        {
            string[] xy = token.Substring(token.IndexOf('=') + 1).Split(',');
            float x = float.Parse(xy[0], CultureInfo.InvariantCulture);
            float y = float.Parse(xy[1], CultureInfo.InvariantCulture);
            return new Vector2(Math.Max(-1f, Math.Min(1f, x)), Math.Max(-1f, Math.Min(1f, y)));
        }
    }
}
