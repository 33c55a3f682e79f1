/*
 * Awaits a task, but throws TimeoutException if the task has not finished within the configured
 * milliseconds, 5000 by default. The static geoTimeout is a separate shared value that
 * LocationManager uses for position requests.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace brivinix.Src.Main.Business
{
    public class TimeoutManager<T>
    {
        public static int geoTimeout = 3000;
        int timeout;

        public TimeoutManager(int timeout = 5000)
        {
            this.timeout = timeout;
        }


		public async Task<T> ExecuteTaskWithTimeoutAsync(Task<T> inputTask)
		{
			CancellationTokenSource timeoutCancellationTokenSource = new CancellationTokenSource();
			// When the input finishes first, the delay is cancelled. On timeout, the input task is
			// left running.
			if (await Task.WhenAny(inputTask, Task.Delay(timeout, timeoutCancellationTokenSource.Token)) == inputTask)
			{
				timeoutCancellationTokenSource.Cancel();
				return await inputTask;
			}
			else
			{
				throw new TimeoutException("The operation has timed out.");
			}
		}
    }
}
