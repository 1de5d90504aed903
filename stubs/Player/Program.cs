// Stand-in for the Unity player: its entry. dotnet run --project stubs/Player [--data DIR] [--save DIR]
// [--device PROCESSORS,MEMORY_MB], then one command a line on standard input (click, press, release, drag,
// hover, pinch, key, wait, screen, add, quit).
using System;
using System.IO;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = null, save = Path.Combine(Directory.GetCurrentDirectory(), "PlayerData");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--data") data = args[i + 1];
                else if (args[i] == "--save") save = args[i + 1];
                else if (args[i] == "--device") Host.SetDevice(args[i + 1]);
            }
            var host = new Host(data ?? Host.FindDataDir(Directory.GetCurrentDirectory()), Path.GetFullPath(save));
            host.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var output = host.Execute(line);
                if (output == null) break;
                Console.Write(output);
            }
            return 0;
        }
    }
}
