using System;
using System.Diagnostics;
using System.Threading;

namespace Tests
{
    internal static class Wait
    {
        private static int count;

        // A link of the test's own for the device stand-in's terminal; WircCom.OpenPort needs a last digit.
        public static string NewPortName()
        {
            return "/tmp/ttyTest" + Process.GetCurrentProcess().Id + "_" + Interlocked.Increment(ref count) + "0";
        }

        public static bool Until(Func<bool> done, Action step)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!done())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                step();
                Thread.Sleep(2);
            }
            return true;
        }
    }
}
