// Stand-in for the Tapjoy SDK's Android placements (TapjoyPluginAndroid), by name: a requested
// placement's content is ready once the SDK is connected; shown, it is used up and the player closes
// it. Each step reports through TapjoyPlugin's object to the project's TJPlacement handlers.
using System.Collections.Generic;

public static class TapjoyPluginAndroid
{
    private static readonly HashSet<string> placements_ = new HashSet<string>();
    private static readonly HashSet<string> ready_ = new HashSet<string>();

    public static void CreatePlacement(string placementGuid, string placementName)
    {
        placements_.Add(placementGuid);
    }

    public static void RequestPlacementContent(string placementGuid)
    {
        if (!TapjoyPlugin.connected_)
        {
            Report("HandlePlacementRequestFailure", placementGuid + "|Tapjoy is not connected");
            return;
        }
        ready_.Add(placementGuid);
        Report("HandlePlacementRequestSuccess", placementGuid);
        Report("HandlePlacementContentReady", placementGuid);
    }

    public static bool IsPlacementContentReady(string placementGuid)
    {
        return ready_.Contains(placementGuid);
    }

    public static bool IsPlacementContentAvailable(string placementGuid)
    {
        return ready_.Contains(placementGuid);
    }

    public static void ShowPlacementContent(string placementGuid)
    {
        if (!ready_.Remove(placementGuid)) return;
        Report("HandlePlacementContentShow", placementGuid);
        Report("HandlePlacementContentDismiss", placementGuid);
    }

    private static void Report(string handler, string message)
    {
        TapjoyPlugin.Send("PlacementEvent", handler + "|" + message);
    }
}
