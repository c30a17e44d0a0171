using System;

// The start: does the engine's part for the game's scripts (filled by the issue "The start").
public static class Program
{
    public static int Main(string[] args)
    {
        Console.WriteLine("host: " + (args.Length > 0 ? args[0] : "Scene_02_Prologue_Part1"));
        return 0;
    }
}
