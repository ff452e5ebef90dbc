using System.IO;

namespace Host
{
    /// <summary>TEMPORARY: filled by issue 4.</summary>
    public static class GameScene
    {
        public static int Run(TextReader input, TextWriter output) { return 0; }
    }
}
