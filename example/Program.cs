// Host: the program's start. Reads the options, registers the scenes built in code, loads the boot
// scene as Unity's player would, then runs the player's commands from a file or standard input.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        // Sets the invariant culture for this thread and for threads started later, so the number
        // parsing below reads digits the same way whatever the machine's locale is.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string script = null;
        // Each option consumes the argument after it. Any other argument, including an option
        // given last without a value, is taken as the script path, and the last such argument
        // wins.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--engine" && i + 1 < args.Length)
            {
                // Every value other than exactly "v1" selects engine v2.
                Host.EngineV2 = args[++i] != "v1";
            }
            else if (args[i] == "--game" && i + 1 < args.Length)
            {
                // Enum.Parse is case-sensitive here and throws on a name that is not in GameName.
                Host.Game = (GameName)Enum.Parse(typeof(GameName), args[++i]);
            }
            else if (args[i] == "--refresh" && i + 1 < args.Length)
            {
                Screen.refreshRate = int.Parse(args[++i], CultureInfo.InvariantCulture);
            }
            else if (args[i] == "--identifier" && i + 1 < args.Length)
            {
                Host.Identifier = args[++i];
            }
            else
            {
                script = args[i];
            }
        }
        if (Host.Identifier != null)
        {
            Application.identifier = Host.Identifier;
        }
        // The scenes are registered before the boot scene loads, so that its loader can later find
        // Real_City_V6 by name.
        SceneManager.RegisterScene(BootScene.Name, BootScene.Build);
        SceneManager.RegisterScene("Real_City_V6", CityScene.Build);
        CityScene.RegisterSubScenes();
        SceneManager.LoadSceneAsync(BootScene.Name, LoadSceneMode.Single);
        // Without a script path, commands come from standard input. The reader is disposed when
        // Run returns, whichever source it is.
        using (TextReader input = script == null ? Console.In : new StreamReader(script))
        {
            Host.Run(input);
        }
        return 0;
    }
}
