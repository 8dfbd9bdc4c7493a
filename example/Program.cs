// Usage: Example SCENE [SCRIPT] [WIDTHxHEIGHT]  (SCENE: novel, namecall or parts)
// Reads one command a line from standard input and prints the screen after each.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.Error.WriteLine("usage: Example novel|namecall|parts [SCRIPT] [WIDTHxHEIGHT]");
            return 2;
        }
        string size = args.Skip(1).FirstOrDefault(a => a.Contains('x') && char.IsDigit(a[0])) ?? "1280x720";
        string script = args.Skip(1).FirstOrDefault(a => a != size);
        var wh = size.Split('x');
        Host.Build(args[0], script, int.Parse(wh[0]), int.Parse(wh[1]));
        Console.WriteLine(Host.Screen());
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "" || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try { Host.Do(line); }
            // As Unity's event system does, an exception from a handler is reported and the game goes on.
            catch (Exception e) { Console.WriteLine(e.GetType().Name + ": " + e.Message); }
            if (line.Trim() == "quit") return 0;
            Console.WriteLine(Host.Screen());
        }
        Engine.Quit();
        return 0;
    }
}
