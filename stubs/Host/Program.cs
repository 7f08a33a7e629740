// The host example: starts the game at scene 0 and reads commands from standard input, one a line.
using System;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int width = 1280, height = 720, seed = Environment.TickCount;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--width": width = int.Parse(args[i + 1]); break;
                    case "--height": height = int.Parse(args[i + 1]); break;
                    case "--seed": seed = int.Parse(args[i + 1]); break;
                }
            }
            Commands.Start(width, height, seed);
            string line;
            while ((line = Console.ReadLine()) != null && Commands.Run(line))
            {
            }
        }
    }
}
