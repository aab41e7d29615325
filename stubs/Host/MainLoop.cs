// Stand-in for the Mac Catalyst main thread (UIKit's run loop): one queue of work, run on the
// thread that pumps it, serving as MAUI's dispatcher and as the synchronization context.
using System.Collections.Concurrent;
using Microsoft.Maui.Dispatching;

namespace NORLANIA.Troubleshooter.Host;

public sealed class MainLoop : SynchronizationContext, IDispatcher, IDispatcherProvider
{
    private readonly BlockingCollection<Action> queue = new();
    private Thread thread;
    private int pending;

    public bool IsDispatchRequired => Thread.CurrentThread != this.thread;

    public override void Post(SendOrPostCallback callback, object state) => this.queue.Add(() => callback(state));

    public override void OperationStarted() => Interlocked.Increment(ref this.pending);

    public override void OperationCompleted()
    {
        Interlocked.Decrement(ref this.pending);
        this.queue.Add(() => { });
    }

    public bool Dispatch(Action action)
    {
        this.queue.Add(action);
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Task.Delay(delay).ContinueWith(_ => this.Dispatch(action));
        return true;
    }

    public IDispatcherTimer CreateTimer() => throw new NotSupportedException();

    public IDispatcher GetForCurrentThread() => this;

    /// <summary>
    /// Runs the action on this thread, then all the work that it leads to, until no async event
    /// handler that it started is still running (or a minute passes with nothing to do).
    /// </summary>
    public void Run(Action action)
    {
        this.thread = Thread.CurrentThread;
        var previous = Current;
        SetSynchronizationContext(this);
        try
        {
            this.Dispatch(action);
            while (this.queue.TryTake(out var next, this.pending > 0 ? TimeSpan.FromMinutes(1) : TimeSpan.Zero))
                next();
        }
        finally
        {
            SetSynchronizationContext(previous);
        }
    }
}
