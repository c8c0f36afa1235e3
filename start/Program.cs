/*
 * Parses the options and builds the host from them. It then echoes each standard input line with
 * "> ", runs it and prints any output, stopping at end of input or after a quit line.
 */
using System;
using System.IO;

/// <summary>
/// The start: `Start [--data DIR] [--offline] [--seed N] [--log]`, then one command a line on standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(Directory.GetCurrentDirectory(), "game-data");
        bool reachable = true, log = false;
        int seed = 1;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                // An option that takes a value consumes the next argument; with none left, the
                // index runs past the array and the call throws.
                case "--data": data = Path.GetFullPath(args[++i]); break;
                case "--offline": reachable = false; break;
                case "--seed": seed = int.Parse(args[++i]); break;
                case "--log": log = true; break;
                default:
                    Console.Error.WriteLine("usage: Start [--data DIR] [--offline] [--seed N] [--log]");
                    return 2;
            }
        }
        // Log lines go to standard output with a "# " prefix, mixed in with command output.
        if (log) UnityEngine.EngineHost.OnLog = line => Console.WriteLine("# " + line);
        GameHost host = new GameHost(data, reachable, seed);
        string command;
        while ((command = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + command);
            string output = host.Command(command);
            if (output != "") Console.WriteLine(output);
            if (command.Trim() == "quit") break;
        }
        return 0;
    }
}
