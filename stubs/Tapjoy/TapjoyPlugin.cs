// Stand-in for the Tapjoy SDK's TapjoyPlugin: connect, the offer wall placement and the player's
// points. As the SDK's device side does, it answers each call by a message to this object (named
// TapjoyPlugin; UnityPlayer.UnitySendMessage, delivered on a later frame), which raises the static
// event the scripts listen to, or calls the handler of the project's TJPlacement (found by name, as
// the SDK's code cannot be built against the project's). TapjoyServer stands in for Tapjoy's server,
// which keeps the player's points.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using com.unity3d.player;

public class TapjoyPlugin : MonoBehaviour
{
    public static event Action connectCallSucceeded;
    public static event Action connectCallFailed;
    public static event Action<int> getTapPointsSucceeded;
    public static event Action<int> spendTapPointsSucceeded;

    internal static bool connected_;

    public static void RequestTapjoyConnect(string sdkKey, Dictionary<string, object> flags)
    {
        connected_ = !string.IsNullOrEmpty(sdkKey);
        Send(connected_ ? "ConnectCallSucceeded" : "ConnectCallFailed", string.Empty);
    }

    public static void GetTapPoints()
    {
        Send("GetTapPointsSucceeded", TapjoyServer.Balance.ToString());
    }

    /// <summary>Points can be spent only while the balance covers them; otherwise nothing answers.</summary>
    public static void SpendTapPoints(int points)
    {
        if (TapjoyServer.Spend(points)) Send("SpendTapPointsSucceeded", TapjoyServer.Balance.ToString());
    }

    /// <summary>The offer wall is the project's TJPlacement of that name: created and requested, it
    /// reports back through TJPlacement's handlers.</summary>
    public static void ShowOfferWallPlacement(string placementName)
    {
        Type placementType = PlacementType();
        object placement = placementType.GetMethod("CreatePlacement").Invoke(null, new object[] { placementName });
        placementType.GetMethod("requestContent").Invoke(placement, null);
    }

    public static void ActionComplete(string actionId)
    {
        Debug.Log("Tapjoy action complete: " + actionId);
    }

    internal static void Send(string method, string message)
    {
        UnityPlayer.UnitySendMessage(typeof(TapjoyPlugin).Name, method, message);
    }

    private static Type PlacementType()
    {
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type type = assembly.GetType("TJPlacement");
            if (type != null) return type;
        }
        return null;
    }

    void ConnectCallSucceeded() { if (connectCallSucceeded != null) connectCallSucceeded(); }
    void ConnectCallFailed() { if (connectCallFailed != null) connectCallFailed(); }
    void GetTapPointsSucceeded(string points) { if (getTapPointsSucceeded != null) getTapPointsSucceeded(int.Parse(points)); }
    void SpendTapPointsSucceeded(string points) { if (spendTapPointsSucceeded != null) spendTapPointsSucceeded(int.Parse(points)); }

    /// <summary>"handler|placement name[|error]": calls TJPlacement.handler with that placement.</summary>
    void PlacementEvent(string message)
    {
        string[] parts = message.Split('|');
        Type placementType = PlacementType();
        object placement = placementType.GetMethod("GetPlacement").Invoke(null, new object[] { parts[1] });
        List<object> args = new List<object> { placement };
        if (parts.Length > 2) args.Add(parts[2]);
        placementType.GetMethod(parts[0]).Invoke(null, args.ToArray());
    }
}

/// <summary>The player's points as Tapjoy's server keeps them. Only a test credits points; the offer
/// wall itself earns none here.</summary>
public static class TapjoyServer
{
    private static int balance_;

    public static int Balance { get { return balance_; } }

    public static void CreditPoints(int points) { balance_ += points; }

    internal static bool Spend(int points)
    {
        if (points <= 0 || points > balance_) return false;
        balance_ -= points;
        return true;
    }
}
