using System.IO;

namespace Host
{
    /// <summary>TEMPORARY: filled by issue 5.</summary>
    public static class PluginScreen
    {
        public static int Run(TextReader input, TextWriter output) { return 0; }
    }
}
