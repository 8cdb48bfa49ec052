// The start: builds the game's scenes in code, as the engine would load them from scene files, and reads commands.
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        string folder = args.Length > 0 ? args[0]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".colorbounce");
        Host.Boot(folder);
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!Host.Run(line)) return;
        Host.Run("quit");
    }
}
