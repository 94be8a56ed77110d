using engineeringTool.Models;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace engineeringTool.BusinessL
{
    /// <summary>
    /// Runs work on a background thread that the busy indicator's cancel and abort buttons can
    /// stop waiting for. Once the token is cancelled the returned task ends at once with the
    /// default value, and the work is left to finish on its own; its late error is only logged.
    /// </summary>
    public static class AbortableTask
    {
        /// <summary>
        /// Value of SET_ABORT_CANCEL_ACTION after the cancel button (TaskAbortCaneclAction.CANCEL).
        /// </summary>
        public static readonly int IsCancelled = (int)TaskAbortCaneclAction.CANCEL;

        /// <summary>
        /// Which busy-indicator button stopped the last task: 1 cancel, 2 abort (TaskAbortCaneclAction).
        /// </summary>
        public static int SET_ABORT_CANCEL_ACTION { get; set; }

        public static Task<T> RunAbortable<T>(Func<T> function, CancellationToken cancellationToken)
        {
            return WhenDoneOrCancelled(Task.Run(function, cancellationToken), cancellationToken);
        }

        public static Task<T> RunAbortable<T>(Func<Task<T>> function, CancellationToken cancellationToken)
        {
            return WhenDoneOrCancelled(Task.Run(function, cancellationToken), cancellationToken);
        }

        private static async Task<T> WhenDoneOrCancelled<T>(Task<T> work, CancellationToken cancellationToken)
        {
            TaskCompletionSource<bool> cancelled = new TaskCompletionSource<bool>();
            using (cancellationToken.Register(() => cancelled.TrySetResult(true)))
            {
                if (await Task.WhenAny(work, cancelled.Task) == work && !work.IsCanceled)
                {
                    return await work;
                }
            }

            _ = work.ContinueWith(t => EtLogs.WriteLine(FixStrings.TraceErrorString + t.Exception.GetBaseException().Message), TaskContinuationOptions.OnlyOnFaulted);
            return default(T);
        }
    }
}
