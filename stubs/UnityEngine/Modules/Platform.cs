// Stand-in for UnityEngine's Application, Screen, SystemInfo and Input: plain values of a 1920x1080
// player (not the editor). Input.PressKey (stand-in-only) holds a key down for the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static string identifier { get; set; } = "";
        public static string productName { get { return "City2017"; } }
        public static string version { get { return "1.0"; } }
        public static int targetFrameRate = -1;

        // CITY2017_DATA_PATH if set, else LocalApplicationData/City2017; created on use.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("CITY2017_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "City2017");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
        /// <summary>
        /// Only prints and the process goes on, whereas Unity's player would exit.
        /// </summary>
        public static void Quit() { Console.WriteLine("Application.Quit"); }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static int refreshRate = 60; // stand-in-only: the device's refresh rate, a host setting
        public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080, refreshRate = refreshRate }; } }

        /// <summary>
        /// The size changes at once here, while Unity applies it when the frame ends;
        /// currentResolution stays 1920x1080 either way.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public static class SystemInfo
    {
        public static string processorType { get { return RuntimeInformation.ProcessArchitecture.ToString(); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static int maxTextureSize { get { return 8192; } }
        public static int graphicsShaderLevel { get { return 35; } }
        public static string graphicsDeviceVersion { get { return "OpenGL ES 3.0"; } }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        static Input() { PlayerLoop.AfterUpdate += down.Clear; }

        // Stand-in-only: the key counts as pressed during the next frame.
        public static void PressKey(KeyCode key) { down.Add(key); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// An unknown key name gives false here, whereas Unity throws an ArgumentException.
        /// </summary>
        public static bool GetKeyDown(string name) { return Enum.TryParse(name, true, out KeyCode key) && down.Contains(key); }
    }

    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }
}
