/*
 * Carries an exception to event handlers and exposes it read-only through Error.
 */
using System;

namespace ZalvaRo
{
  public class ErrorEventArgs : EventArgs
  {
    private Exception error;

    public Exception Error
    {
      get { return error; }
    }

    public ErrorEventArgs(Exception error)
    {
      this.error = error;
    }
  }
}
