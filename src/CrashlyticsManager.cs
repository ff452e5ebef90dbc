/*
 * Forwards crash-reporting setup and a crash request to an Android Java plugin, and does nothing
 * on other platforms. Each public method checks the platform, then its private helper makes sure
 * the plugin is ready, trying initialization once, and posts the Java call onto the activity's UI
 * thread.
 */
using UnityEngine;

public class CrashlyticsManager : MonoBehaviour 
{
    static void _InitializeCrashlytics()
    {
        MassUtils.Log("_InitializeCrashlytics 1");
        if (!MassPack.ValidateMassPackPlugin()) 
        {
            MassUtils.Log("_InitializeCrashlytics 2");
            MassPack.InitMassPackPlugin();
        }
        
        // This second check covers a failed initialization: the request is dropped, and only the
        // log line records it.
        if (!MassPack.ValidateMassPackPlugin())
        {
            MassUtils.Log("_InitializeCrashlytics 3");
            return;
        }

        MassUtils.Log("_InitializeCrashlytics 4");
        
        // runOnUiThread queues the call, so the plugin method runs asynchronously, after this
        // method returns.
        MassPack.activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(()=> 
        {          
            MassPack.androidMasspackPlugin_.Call("_InitializeCrashlytics");
        }));
        
    }
    
     /// <summary>
     /// Uses the same guard sequence as _InitializeCrashlytics but invokes the plugin's
     /// _CrashlyticsCrash method.
     /// </summary>
     static void _CrashlyticsCrash()
    {
        MassUtils.Log("_CrashlyticsCrash 1");
        if (!MassPack.ValidateMassPackPlugin()) 
        {
            MassUtils.Log("_CrashlyticsCrash 2");
            MassPack.InitMassPackPlugin();
        }
        
        if (!MassPack.ValidateMassPackPlugin())
        {
            MassUtils.Log("_CrashlyticsCrash 3");
            return;
        }

        MassUtils.Log("_CrashlyticsCrash 4");
        
        MassPack.activityContext_.Call("runOnUiThread", new AndroidJavaRunnable(()=> 
        {          
            MassPack.androidMasspackPlugin_.Call("_CrashlyticsCrash");
        }));
        
    }
    
    public static void InitializeCrashlytics()
    {
        // On any platform other than Android the call returns without touching the Java plugin
        // objects.
        if (Application.platform == RuntimePlatform.Android)
        {
            _InitializeCrashlytics();
        }
    }
    
    public static void CrashlyticsCrash()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            _CrashlyticsCrash();
        }
    }
}
