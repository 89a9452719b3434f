// Stand-in for the Windows platform host: the UI thread's dispatcher. MAUI's Dispatcher, MainThread,
// dispatcher timers and async continuations (through the synchronization context) all queue here.
using Microsoft.Maui.Dispatching;

namespace Torvovex.Host;

sealed class HostDispatcher : IDispatcher, IDispatcherProvider
{
    readonly object gate = new();
    readonly Queue<Action> queue = new();
    readonly List<(DateTime Due, Action Action, bool Repeating)> delayed = new();
    readonly Thread thread;
    readonly Action<Exception> onError;

    public HostDispatcher(Thread thread, Action<Exception> onError) => (this.thread, this.onError) = (thread, onError);

    public bool IsDispatchRequired => Thread.CurrentThread != thread;

    public bool Dispatch(Action action)
    {
        lock (gate) { queue.Enqueue(action); Monitor.PulseAll(gate); }
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action) => Schedule(delay, action, false);

    bool Schedule(TimeSpan delay, Action action, bool repeating)
    {
        lock (gate) { delayed.Add((DateTime.UtcNow + delay, action, repeating)); Monitor.PulseAll(gate); }
        return true;
    }

    public IDispatcherTimer CreateTimer() => new Timer(this);

    IDispatcher? IDispatcherProvider.GetForCurrentThread() => this;

    /// <summary>Takes the next queued or due action; waits at most <paramref name="wait"/> for one.</summary>
    bool TryTake(TimeSpan wait, out Action? action, out bool repeating)
    {
        var end = DateTime.UtcNow + wait;
        lock (gate)
        {
            while (true)
            {
                var now = DateTime.UtcNow;
                int due = delayed.FindIndex(d => d.Due <= now);
                if (due >= 0)
                {
                    (_, action, repeating) = delayed[due];
                    delayed.RemoveAt(due);
                    return true;
                }
                if (queue.Count > 0) { action = queue.Dequeue(); repeating = false; return true; }
                var left = end - now;
                if (left <= TimeSpan.Zero) { action = null; repeating = false; return false; }
                var next = delayed.Count > 0 ? delayed.Min(d => d.Due) - now : left;
                Monitor.Wait(gate, next < left ? (next < TimeSpan.FromMilliseconds(1) ? TimeSpan.FromMilliseconds(1) : next) : left);
            }
        }
    }

    void Execute(Action action, Action? afterEach)
    {
        try { action(); afterEach?.Invoke(); }
        catch (Exception ex) { onError(ex); }
    }

    /// <summary>Runs actions until the UI is idle: nothing queued, no one-shot timer due within a second,
    /// no thread-pool work pending or running and no more timers (Task.Delay) than at the start, and a quiet
    /// period has passed; waits at most 5 s for the thread pool and timers, <paramref name="maxMs"/> in all.</summary>
    public void RunUntilIdle((int Workers, long Timers) baseline, Action? afterEach = null, int quietMs = 100, int maxMs = 15000)
    {
        var start = DateTime.UtcNow;
        var quietSince = start;
        while ((DateTime.UtcNow - start).TotalMilliseconds < maxMs)
        {
            if (TryTake(TimeSpan.FromMilliseconds(10), out var action, out var repeating))
            {
                Execute(action!, afterEach);
                if (!repeating) quietSince = DateTime.UtcNow;
                continue;
            }
            bool timerSoon;
            lock (gate) timerSoon = delayed.Any(d => !d.Repeating && d.Due <= DateTime.UtcNow.AddSeconds(1));
            if (timerSoon || ThreadPool.PendingWorkItemCount > 0 || (Busy() is var busy && (busy.Workers > baseline.Workers || busy.Timers > baseline.Timers)
                    && (DateTime.UtcNow - start).TotalMilliseconds < 5000))
                quietSince = DateTime.UtcNow;
            else if ((DateTime.UtcNow - quietSince).TotalMilliseconds >= quietMs)
                return;
        }
    }

    /// <summary>Thread-pool threads busy and timers active right now (work started with Task.Run or
    /// Task.Delay that may still post back).</summary>
    public static (int Workers, long Timers) Busy()
    {
        ThreadPool.GetMaxThreads(out int max, out _);
        ThreadPool.GetAvailableThreads(out int available, out _);
        return (max - available, System.Threading.Timer.ActiveCount);
    }

    /// <summary>Runs actions for ever (the UI thread's loop while no command runs).</summary>
    public void RunOne(TimeSpan wait, Action afterEach)
    {
        if (TryTake(wait, out var action, out _)) Execute(action!, afterEach);
    }

    sealed class Timer(HostDispatcher dispatcher) : IDispatcherTimer
    {
        int generation;
        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning { get; private set; }
        public event EventHandler? Tick;

        public void Start()
        {
            if (IsRunning) return;
            IsRunning = true;
            Next(++generation);
        }

        void Next(int gen) => dispatcher.Schedule(Interval, () =>
        {
            if (gen != generation || !IsRunning) return;
            if (!IsRepeating) IsRunning = false;
            Tick?.Invoke(this, EventArgs.Empty);
            if (IsRunning && gen == generation) Next(gen);
        }, IsRepeating);

        public void Stop() { IsRunning = false; generation++; }
    }
}

/// <summary>Sends async continuations of the UI thread back to the host's dispatcher.</summary>
sealed class HostSynchronizationContext(HostDispatcher dispatcher) : SynchronizationContext
{
    public override void Post(SendOrPostCallback d, object? state) => dispatcher.Dispatch(() => d(state));

    public override void Send(SendOrPostCallback d, object? state)
    {
        if (!dispatcher.IsDispatchRequired) { d(state); return; }
        using var done = new ManualResetEventSlim();
        dispatcher.Dispatch(() => { try { d(state); } finally { done.Set(); } });
        done.Wait();
    }

    public override SynchronizationContext CreateCopy() => this;
}
