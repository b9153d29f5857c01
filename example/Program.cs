// The console host: Unity's part for the game in ../src, one typed command a line (see Host).
using System;

public static class Program
{
    public static void Main()
    {
        Host.Start();
        Console.WriteLine("Commands: call OBJECT[#N] METHOD [ARG], key K, keyup K, touch X Y, drag X Y, release, wait S, show, quit");

        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            string output = Host.Run(line);
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
        }
    }
}
