/*
 * Maps the running platform to the media's folder name. The editor and player builds of one OS
 * share a name, so both read the same folder.
 */
using UnityEngine;

namespace AssetBundles
{
    public class Utility
    {
        /// <summary>
        /// The content folder of the media for the platform the app runs on.
        /// </summary>
        public static string GetPlatformName()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                case RuntimePlatform.WebGLPlayer:
                    return "WebGL";
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.OSXPlayer:
                    return "OSX";
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.WindowsPlayer:
                    return "Windows";
                default:
                    // Any other platform falls back to its enum name; for example,
                    // RuntimePlatform.LinuxPlayer gives "LinuxPlayer".
                    return Application.platform.ToString();
            }
        }
    }
}
