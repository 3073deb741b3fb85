// The start: loads startScene and reads commands, one a line, from standard input; after each
// it prints the screen. See Shell for the commands.
using System;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Shell.Boot();
            Console.WriteLine(Shell.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line == "quit") break;
                Console.WriteLine("> " + line);
                Shell.Run(line);
                Console.WriteLine(Shell.Screen());
            }
        }
    }
}
