using System;
using System.Timers;
namespace RalreVia.EasyTimer
{
    public static class EasyTimer
    {

        //Static function to have something similar to javascript setInterval
        public static System.IDisposable SetInterval(Action method, int delayInMilliseconds)
        {
            // System.Timers.Timer calls back on a pool thread, not on Unity's main thread.
            Timer timer = new Timer(delayInMilliseconds);
            timer.Elapsed += (source, e) => method();
            timer.Enabled = true;
            timer.Start();

            // Disposing the returned object stops the timer.
            return timer;
        }

        //Static function to have something similar to javascript setTimeout
        public static System.IDisposable SetTimeout(Action method, int delayInMilliseconds)
        {
            Timer timer = new Timer(delayInMilliseconds);
            timer.Elapsed += (source, e) => method();
            // With AutoReset false the timer fires only once.
            timer.AutoReset = false;
            timer.Enabled = true;
            timer.Start();
            return timer;
        }
    }
}
