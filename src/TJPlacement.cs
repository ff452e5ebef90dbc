using UnityEngine;
using System;
using System.Collections.Generic;
#if UNITY_EDITOR 
using UnityEditor;
#endif
using UnityEngine.UI;
public class TJPlacement
{
    public static Action<TJPlacement> OnPlacementRequestSuccess;
    public static Action<TJPlacement, string> OnPlacementRequestFailure;
    public static Action<TJPlacement> OnPlacementContentReady;
    public static Action<TJPlacement> OnPlacementContentShow;
    public static Action<TJPlacement> OnPlacementContentDismiss;
    private string placement;

    /// <summary>
    /// Private constructor to enforce singleton
    /// </summary>
    private TJPlacement(string _placement)
    {
        placement = _placement;
        TapjoyPluginAndroid.CreatePlacement(placement, placement);
    }

    static Dictionary<string, TJPlacement> placements_ = new Dictionary<string, TJPlacement>();

    public static void HandlePlacementRequestSuccess(TJPlacement placement)
    {
        if (OnPlacementRequestSuccess != null)
        {
            OnPlacementRequestSuccess(placement);
        }
    }

    public static void HandlePlacementRequestFailure(TJPlacement placement, string error)
    {
        if (OnPlacementRequestFailure != null)
        {
            OnPlacementRequestFailure(placement, error);
        }
    }

    public static void HandlePlacementContentReady(TJPlacement placement)
    {
        if (OnPlacementContentReady != null)
        {
            OnPlacementContentReady(placement);
        }
    }

    public static void HandlePlacementContentShow(TJPlacement placement)
    {
        if (OnPlacementContentShow != null)
        {
            OnPlacementContentShow(placement);
        }
    }

    public static void HandlePlacementContentDismiss(TJPlacement placement)
    {
        if (OnPlacementContentDismiss != null)
        {
            OnPlacementContentDismiss(placement);
        }
    }

    public static TJPlacement CreatePlacement(string _placement)
    {
        
        TJPlacement placement = null;  

        if (placements_.TryGetValue(_placement, out placement))
        {
        }
        else
        {
            placement = null;
        }
        if (placement == null)
        {
            placement = new TJPlacement(_placement);
            placements_.Add(_placement, placement);
        }
        return placement;
    }

    public static TJPlacement GetPlacement(string _placement)
    {
        TJPlacement placement = null;
        
        if (placements_.TryGetValue(_placement, out placement))
        {
        }
        else
        {
            placement = null;
        }
        return placement;
    }

    public void requestContent()
    {
        TapjoyPluginAndroid.RequestPlacementContent(placement);
    }

    public void ShowContent()
    {
        TapjoyPluginAndroid.ShowPlacementContent(placement);
    }

    public bool IsContentReady()
    {
        return TapjoyPluginAndroid.IsPlacementContentReady(placement);
    }

    public bool IsContentAvailable()
    {
        return TapjoyPluginAndroid.IsPlacementContentAvailable(placement);
    }
}
