// Stand-in for the device's android.content.Intent: the action, flags and data a script sets, kept so
// the activity that is asked to start it shows what was asked.
namespace android.content
{
    public sealed class Intent
    {
        public static readonly string ACTION_VIEW = "android.intent.action.VIEW";
        public static readonly int FLAG_ACTIVITY_NEW_TASK = 0x10000000;

        public string action;
        public int flags;
        public android.net.Uri data;

        public Intent setAction(string value) { action = value; return this; }
        public Intent setFlags(int value) { flags = value; return this; }
        public Intent setData(android.net.Uri value) { data = value; return this; }

        public override string ToString() { return "Intent { act=" + action + " dat=" + data + " }"; }
    }
}
