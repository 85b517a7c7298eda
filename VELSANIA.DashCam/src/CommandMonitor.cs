/*
 * Flags a command string that arrives three times within two seconds. Each string keeps a queue of
 * its last three arrival times. When the newest and oldest of these are at most two seconds apart,
 * the event fires and that string's history is dropped, so a further detection needs three new
 * arrivals.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

public class CommandMonitor
{
    private readonly ConcurrentDictionary<string, FixedSizedQueue<DateTime>> _commandHistory;
    public event Action<string> OnContinuousCommandDetected;
    private readonly object _lockObject = new object();
    private readonly TimeSpan _timeWindow = TimeSpan.FromSeconds(2);
    private readonly int _threshold = 3;

    public CommandMonitor()
    {
        _commandHistory = new ConcurrentDictionary<string, FixedSizedQueue<DateTime>>();
    }

    public void ProcessCommand(string command)
    {
        try 
        {
            // 创建或获取该命令的历史队列
            var queue = _commandHistory.GetOrAdd(command, 
                key => new FixedSizedQueue<DateTime>(_threshold));

            queue.Enqueue(DateTime.Now);

            if (queue.Count >= _threshold)
            {
                var times = queue.ToArray();
                // Calls at 0.0, 0.8 and 1.5 s span 1.5 s and fire; calls at 0, 1.5 and 2.5 s span
                // 2.5 s and do not. A fourth call at 3.0 s then drops the oldest, and the span
                // from 1.5 to 3.0 s fires.
                if ((times[times.Length - 1] - times[0]) <= _timeWindow)
                {
                    OnContinuousCommandDetected?.Invoke(command);
                    _commandHistory.TryRemove(command, out _);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    public void ClearHistory()
    {
        _commandHistory.Clear();
    }
}

public class FixedSizedQueue<T>
{
    private readonly Queue<T> _queue = new Queue<T>();
    private readonly int _size;

    public int Count => _queue.Count;

    public FixedSizedQueue(int size)
    {
        _size = size;
    }

    public void Enqueue(T item)
    {
        // The limit is applied after adding, so the queue keeps at most _size items, always the
        // newest.
        _queue.Enqueue(item);
        while (_queue.Count > _size) _queue.Dequeue();
    }

    public T[] ToArray()
    {
        return _queue.ToArray();
    }
}
