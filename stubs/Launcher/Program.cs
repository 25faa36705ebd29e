// The launcher: starts the app (its [Application] class, then its MainLauncher activity) on the
// Android stand-in, prints the screen on top and takes typed touches from standard input, one a
// line (see Driver). It holds no app logic.
using System;

namespace LiMANG.Launcher
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var driver = new Driver();
            Console.Write(driver.Start(typeof(Draravo.LiMA_NG.Droid.Resource).Assembly));
            if (driver.Running)
            {
                Console.Write("> ");
            }

            string line;
            while (driver.Running && (line = Console.ReadLine()) != null)
            {
                Console.Write(driver.Execute(line));
                if (driver.Running)
                {
                    Console.Write("> ");
                }
            }

            return 0;
        }
    }
}
