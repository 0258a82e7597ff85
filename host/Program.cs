// The start: `dotnet run --project host [--china] [--data DIR] [--scene NAME]` reads a player's actions from standard input.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        bool china = Array.IndexOf(args, "--china") >= 0;
        int d = Array.IndexOf(args, "--data");
        string data = d >= 0 ? args[d + 1]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "match3-save");
        int sc = Array.IndexOf(args, "--scene");
        GameHost host = new GameHost(data, china, sc >= 0 ? args[sc + 1] : "MainScene");
        string line;
        while (!host.Finished && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            try { host.Run(line); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e)); }
        }
        return 0;
    }
}
