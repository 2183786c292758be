/*
 * Creates the game, adds a VirtualGamePad component, runs it, then disposes it.
 */
using Stubs;

namespace PerfectShot
{
    static class Program
    {
        static void Main()
        {
            using (Game1 game = new Game1())
            {
                game.Components.Add(new VirtualGamePad(game));
                game.Run();
            }
        }
    }
}
