// Stand-in for the device's android.net.Uri: a parsed address, kept as its text.
namespace android.net
{
    public sealed class Uri
    {
        private readonly string text_;

        private Uri(string text) { text_ = text; }

        public static Uri parse(string uriString) { return new Uri(uriString); }

        public override string ToString() { return text_; }
    }
}
