/*
 * Waits asynchronously, then invokes the action; with no ConfigureAwait, it continues on the
 * caller's synchronization context.
 */
using System;
using System.Threading.Tasks;

namespace VELSANIA.DashCam
{
    public class DelayedFunction
    {
        public static async Task ExecuteAfterDelayAsync(Action action, int delayMilliseconds)
        {
            await Task.Delay(delayMilliseconds);
            action();
        }
    }
}
