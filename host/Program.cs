using System;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        // Boots the game, then reads one command a line until the input ends or the game quits.
        public static int Main(string[] args)
        {
            var host = GameHost.Boot(Console.Out);
            host.Print();
            string line;
            while (!Application.isQuitting && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0) continue;
                Console.WriteLine("> " + line);
                host.Execute(line);
                host.Print();
            }
            return 0;
        }
    }
}
