/*
 * Holds one queued task for NGQueue, whose consumer clears the field after the task's callback has
 * run.
 */
namespace ZalvaRo
{
  public class QueueableWrap
  {
    public IQueueable Queueable;

    public QueueableWrap(IQueueable queueable)
    {
      Queueable = queueable;
    }
  }
}
