// Stand-in for the TJ SDK's config and app parts: settings from a local JSON file instead of the
// remote config server. The file is TJ_CONFIG, else sdkconfig.json beside the program:
// { "shield": false, "channel": "...", "onlineParams": [ { "key": "...", "value": "..." } ] }
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace TJ
{
    public static class CFG
    {
        public static class Api
        {
            public static bool synced { get; private set; }
            public static bool shield { get; private set; }
            /// <summary>The online parameters as the JSON list of {key, value} that the file holds.</summary>
            public static string onlineParam { get; private set; }
            internal static string channel { get; private set; } = "";

            static string FilePath
            {
                get
                {
                    string path = Environment.GetEnvironmentVariable("TJ_CONFIG");
                    return string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "sdkconfig.json") : path;
                }
            }

            /// <summary>Reads the settings file, then calls back.</summary>
            public static void WaitSync(Action action)
            {
                Read();
                action?.Invoke();
            }

            internal static void Read()
            {
                JObject file = File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
                shield = (bool?)file["shield"] ?? false;
                channel = (string)file["channel"] ?? "";
                onlineParam = file["onlineParams"]?.ToString(Newtonsoft.Json.Formatting.None);
                synced = true;
            }
        }
    }

    public static class APP
    {
        public static class Api
        {
            public static string channel { get { CFG.Api.Read(); return CFG.Api.channel; } }
            public static void Quit() { Application.Quit(); }
        }
    }
}
