// The example's entry point: loads the game's scene and runs a script of touches, taps and waits against it.
//   dotnet run --project example -- [--unpaced] [--verbose] [SCRIPT]   (the script from the file, else standard input)
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        bool paced = true;
        StandIn.LogSounds = false;
        string path = null;
        foreach (string arg in args)
        {
            if (arg == "--unpaced") paced = false;
            else if (arg == "--verbose") StandIn.LogSounds = true;
            else if (arg.StartsWith("--", StringComparison.Ordinal))
            {
                Console.Error.WriteLine("usage: example [--unpaced] [--verbose] [SCRIPT]");
                return 2;
            }
            else path = arg;
        }
        if (path != null && !File.Exists(path))
        {
            Console.Error.WriteLine("no such script: " + path);
            return 2;
        }

        StandIn.Echo = false;
        GameScene.Load();
        using (TextReader script = path != null ? File.OpenText(path) : Console.In)
        {
            Host.RunScript(script, paced);
        }
        return 0;
    }
}
