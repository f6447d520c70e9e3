using System;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: plays Unity's part for the game. Boots scene 0 (Loading), then runs the typed
/// commands from standard input (see README). Usage: Player [--prefs FILE] [--time-proxy URL]
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        string prefs = "player.prefs.json";
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--prefs") prefs = args[i + 1];
            else if (args[i] == "--time-proxy") EngineHost.WwwProxy = args[i + 1];
        // WWW goes through the web time page's replacement (stubs/TimePage) unless another loopback proxy is named.
        if (EngineHost.WwwProxy == null) EngineHost.WwwProxy = new TimePage().Proxy;
        else if (!new Uri(EngineHost.WwwProxy).IsLoopback) { Console.WriteLine("--time-proxy must be on loopback"); return 1; }
        EngineHost.LogSink = Console.WriteLine;
        GameSetup.Boot(prefs, Environment.TickCount);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            bool goOn;
            try { goOn = Commands.Run(line); }
            catch (FormatException e) { Console.WriteLine("bad command: " + e.Message); continue; }
            catch (ArgumentException e) { Console.WriteLine("bad command: " + e.Message); continue; }
            if (!goOn) break;
        }
        EngineHost.SendApplicationQuit();
        return 0;
    }
}
