/*
 * Static hub for game events: each hook has an Add method, a Remove method and an Event method
 * that invokes every registered handler. Senders call the Event methods. Components such as
 * MassGameAchievements and MassGameCustom register in OnEnable and remove themselves in OnDisable.
 * Because the delegates are static, they are independent of any instance and persist across scene
 * loads, so handlers stay registered until they are removed.
 */
using UnityEngine;

namespace CubeTube
{

public class MassGameCustomActions : MonoBehaviour
{

// Game Actions

// Start Menu
private static event System.Action<bool> eventStartMainMenu_;
public static void AddStartMainMenuListener(System.Action<bool> _eventStartMainMenu) {
// Removing first means adding the same handler twice still calls it only once per event. Removing
// a handler that is not registered leaves the delegate unchanged.
RemoveStartMainMenuListener(_eventStartMainMenu); 
eventStartMainMenu_ += _eventStartMainMenu;
}

public static void RemoveStartMainMenuListener(System.Action<bool> _eventStartMainMenu) {
eventStartMainMenu_ -= _eventStartMainMenu;
}

public static void EventStartMainMenu(bool _canShowAds) {
// The delegate is null when no handler is registered, so firing with no listeners does nothing.
if (eventStartMainMenu_!=null) {
    eventStartMainMenu_(_canShowAds);
}
}

// Summary
private static event System.Action<int, bool> eventStartSummaryMenu_;
public static void AddStartSummaryMenuListener(System.Action<int, bool> _eventStartSummaryMenu) {
RemoveStartSummaryMenuListener(_eventStartSummaryMenu); 
eventStartSummaryMenu_ += _eventStartSummaryMenu;
}

public static void RemoveStartSummaryMenuListener(System.Action<int, bool> _eventStartSummaryMenu) {
eventStartSummaryMenu_ -= _eventStartSummaryMenu;
}

public static void EventStartSummaryMenu(int _score, bool _canShowAds) {
if (eventStartSummaryMenu_!=null) {
    eventStartSummaryMenu_ (_score, _canShowAds);
}
}

// Game
private static event System.Action eventStartGame_;
public static void AddStartGameListener(System.Action _eventStartGame) {
RemoveStartGameListener(_eventStartGame); 
eventStartGame_ += _eventStartGame;
}

public static void RemoveStartGameListener(System.Action _eventStartGame) {
eventStartGame_ -= _eventStartGame;
}

public static void EventStartGame() {
if (eventStartGame_!=null) {
    eventStartGame_();
}
}

/// <summary>
/// A plain static delegate rather than an event, but used through the same Add, Remove and Event
/// pattern.
/// </summary>
private static System.Action<float> eventChangeDistance_;
public static void EventChangeDistance(float _distance) {
if (eventChangeDistance_!=null) {
    eventChangeDistance_(_distance);
}
}
public static void AddChangeDistanceListener(System.Action<float> _eventChangeDistance) {
RemoveChangeDistanceListener(_eventChangeDistance); 
eventChangeDistance_ += _eventChangeDistance; 
}

public static void RemoveChangeDistanceListener(System.Action<float> _eventChangeDistance) {
eventChangeDistance_ -= _eventChangeDistance;
}


private static System.Action eventShare_;
public static void EventShare() {
if (eventShare_!=null) {
    eventShare_();
}
}
public static void AddShareListener(System.Action _eventShare) {
// Same remove-then-add step, so a handler registered twice is still called only once per share.
RemoveShareListener(_eventShare); 
eventShare_ += _eventShare; 
}

public static void RemoveShareListener(System.Action _eventShare) {
eventShare_ -= _eventShare;
}

private static System.Action<int> eventSkinsUnlocked_;
public static void EventSkinsUnlocked(int _skinsUnlocked) {
if (eventSkinsUnlocked_!=null) {
    eventSkinsUnlocked_(_skinsUnlocked);
}
}
public static void AddSkinsUnlockedListener(System.Action<int> _eventSkinsUnlocked) {
RemoveSkinsUnlockedListener(_eventSkinsUnlocked); 
eventSkinsUnlocked_ += _eventSkinsUnlocked; 
}

public static void RemoveSkinsUnlockedListener(System.Action<int> _eventSkinsUnlocked) {
eventSkinsUnlocked_ -= _eventSkinsUnlocked;
}

}

}
