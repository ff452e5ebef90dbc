using System;

namespace Host
{
    /// <summary>
    /// Starts the game scene, or with the argument "plugins" the plug-in screen, and feeds it the
    /// commands typed on standard input; the game's server stand-ins run beside it.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            GameServers.Start();
            if (args.Length > 0 && args[0] == "plugins") return PluginScreen.Run(Console.In, Console.Out);
            return GameScene.Run(Console.In, Console.Out);
        }
    }
}
