using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using CubeTube;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The plug-in screen: MassPackTest and MassWebViewExample as the scene holds them, with a button
    /// for each public method. Commands, one a line: "press METHOD [ARG]" (a method of MassPackTest,
    /// MassWebViewExample, or MassGameCustom's statics such as ShowRateUs), "key escape" (the back
    /// button), "quit". After each, frames run until the answers have come. The scripts' log is
    /// printed as it is written.
    /// </summary>
    public static class PluginScreen
    {
        private const float FRAME_SECONDS = 1f / 60f;
        private const int QUIET_FRAMES = 60;
        private const int MAX_FRAMES = 1200;

        private static int lastLogFrame_;

        public static int Run(TextReader input, TextWriter output)
        {
            Application.logMessageReceived += (condition, stackTrace, type) => lastLogFrame_ = Time.frameCount;

            // The inspector's values: the text the cloud write sends and the profile photo's image.
            GameObject screen = new GameObject("MassPackTest");
            screen.SetActive(false);
            MassPackTest test = screen.AddComponent<MassPackTest>();
            test.IcloudFileText = new GameObject("IcloudFileText", typeof(Text)).GetComponent<Text>();
            test.IcloudFileText.text = "Saved from the plug-in screen";
            test.userProfilePhoto_ = new GameObject("UserProfilePhoto", typeof(Image)).GetComponent<Image>();
            MassWebViewExample webView = screen.AddComponent<MassWebViewExample>();
            screen.SetActive(true);
            MassPack.Instance.AddBackButtonPressedListener(() => output.WriteLine("back button pressed"));
            Settle(output);

            object[] targets = { test, webView, typeof(MassGameCustom) };
            string line;
            while ((line = input.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                KeyCode key;
                if (words[0] == "quit") return 0;
                if (words[0] == "press" && words.Length > 1)
                {
                    try
                    {
                        if (!Press(targets, words[1], words.Length > 2 ? words[2] : null)) output.WriteLine("no button " + line.Trim());
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e.InnerException ?? e);
                    }
                }
                else if (words[0] == "key" && words.Length > 1 && Enum.TryParse(words[1], true, out key))
                {
                    Input.PressKey(key);
                    Input.ReleaseKey(key);
                }
                else
                {
                    output.WriteLine("commands: press METHOD [ARG] | key escape | quit");
                    continue;
                }
                Settle(output);
            }
            return 0;
        }

        /// <summary>Calls the first public method of that name whose parameters the argument fills,
        /// as the button's OnClick would (a button gives at most one argument).</summary>
        private static bool Press(object[] targets, string name, string arg)
        {
            object[] given = arg == null ? new object[0] : new object[] { arg };
            foreach (object target in targets)
            {
                Type type = target as Type ?? target.GetType();
                BindingFlags flags = BindingFlags.Public | (target is Type ? BindingFlags.Static : BindingFlags.Instance | BindingFlags.Static);
                foreach (MethodInfo method in type.GetMethods(flags).Where(m => m.Name == name))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (given.Length > parameters.Length || parameters.Skip(given.Length).Any(p => !p.IsOptional)) continue;
                    object[] values = parameters.Select((p, i) => i < given.Length
                        ? Convert.ChangeType(given[i], p.ParameterType, CultureInfo.InvariantCulture)
                        : p.DefaultValue).ToArray();
                    method.Invoke(method.IsStatic ? null : target, values);
                    return true;
                }
            }
            return false;
        }

        /// <summary>Runs frames, at their real pace so the device and the network can answer, until
        /// a second passes with nothing logged (at most 20 seconds).</summary>
        private static void Settle(TextWriter output)
        {
            int start = Time.frameCount;
            lastLogFrame_ = Math.Max(lastLogFrame_, start);
            while (Time.frameCount - lastLogFrame_ < QUIET_FRAMES && Time.frameCount - start < MAX_FRAMES)
            {
                StandIn.RunFrame(FRAME_SECONDS);
                Thread.Sleep((int)(FRAME_SECONDS * 1000f));
            }
            output.Flush();
        }
    }
}
