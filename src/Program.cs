/*
 * Entry point that builds an App and runs it on a single-threaded apartment main thread.
 */
using System;

namespace SafirKuyum
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            new App().Run();
        }
    }
}
