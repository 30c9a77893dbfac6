// Stand-in for the Unity player: launches the game in the stand-in engine and reads typed commands.
namespace UnityPlayer
{
    using System;

    public static class Program
    {
        public static int Main(string[] args)
        {
            Host.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit")
                {
                    break;
                }
                string output = Host.Execute(line);
                if (output.Length > 0)
                {
                    Console.Write(output);
                }
            }
            return 0;
        }
    }
}
