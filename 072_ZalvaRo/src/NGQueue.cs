/*
 * Runs queued tasks on a fixed set of background threads that all consume one BlockingCollection.
 * Add wraps each task and enqueues it. Each consumer thread takes items in turn, runs their
 * Callback and swallows any exception. ShutDown sets a flag under a lock, stops further adds and
 * joins every thread. A thread that sees the flag returns before running its next item, so items
 * still queued at that point are dropped.
 */
using System.Threading;
using System.Collections.Concurrent;



namespace ZalvaRo
{
  public class NGQueue
  {
    /// <summary>
    /// Collection of items to dequeue
    /// </summary>
    private BlockingCollection<QueueableWrap> queue = new BlockingCollection<QueueableWrap>();
    private Thread[] consumerThread;
    private bool shuttingDown;

    public int ItemsInQueue
    {
      get { return queue.Count; }
    }

    public void Add(IQueueable queuedTask)
    {
      queue.Add(new QueueableWrap(queuedTask));
    }

    public void ShutDown()
    {
      lock(this)
      {
        shuttingDown = true;
      }
      // Once adding is complete, later Add calls throw InvalidOperationException.
      // GetConsumingEnumerable also ends for a thread waiting on an empty queue, which is what
      // lets the Join calls below return.
      queue.CompleteAdding();
      for (int i = 0; i < consumerThread.Length; i++)
      {
        consumerThread[i].Join();
      }
    }

    /// <summary>
    /// Constructor, starts the consumer threads
    /// </summary>
    /// <param name="maxTasks"></param>
    public NGQueue(int maxTasks)
    {
      // maxTasks sets the thread count: zero creates no consumers, so added tasks never run, and a
      // negative value throws when the array is created.
      consumerThread = new Thread[maxTasks];
      for (int i = 0; i < consumerThread.Length; i++)
      {
        if (consumerThread[i] == null)
        {
          consumerThread[i] = new Thread(() =>
          {
            foreach (QueueableWrap item in queue.GetConsumingEnumerable())
            {
              // Locks on the same object as ShutDown, so a consumer reads the flag only after
              // ShutDown has finished setting it.
              lock(this)
              {
                if (shuttingDown)
                  return;
              }
              try
              {
                item.Queueable.Callback();
              }
              catch (System.Exception)
              {
                // A failing task must not take its consumer thread down with it.
              }
              // Drops the reference to the finished task so the wrapper no longer keeps it alive.
              item.Queueable = null;
            }
          });
          consumerThread[i].Start();
        }
      }
    }
  }
}
