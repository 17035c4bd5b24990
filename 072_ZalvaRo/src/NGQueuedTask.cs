/*
 * Stores a function call and its arguments so it can run later through Callback, then reports the
 * outcome on the synchronization context that was current when the object was built. The abstract
 * base holds the error callbacks, an optional caller tag and the captured scheduler. Each generic
 * subclass, from one to eight arguments, keeps the function, its arguments and a success callback.
 * Callback invokes the function on the calling thread and posts the success callback with the
 * result. If that throws, it posts the error callback through HandleException instead.
 */
using System;
using System.Threading.Tasks;

namespace ZalvaRo
{
  /// <summary>
  /// Both constructors call TaskScheduler.FromCurrentSynchronizationContext, so an instance must be
  /// created on a thread that has a SynchronizationContext. Otherwise construction throws
  /// InvalidOperationException.
  /// </summary>
  public abstract class NGQueuedTask : IQueueable
  {
    /// <summary>
    /// Success callback that also gets back the callParameter given to the tagged constructor,
    /// unchanged, so one handler can tell several queued calls apart.
    /// </summary>
    public delegate void SuccessDelegateWithParameters<T>(T result, Object callParameter);
    public delegate void SuccessDelegate<T>(T result);
    /// <summary>
    /// Plain error callback, used by the untagged constructors; it receives only the exception.
    /// </summary>
    public delegate void ErrorDelegate(Exception exception);
    /// <summary>
    /// Tagged error callback; it receives the exception together with the same callParameter the
    /// success callback would have received.
    /// </summary>
    public delegate void ErrorDelegateWithParameters(Exception exception, Object callParameter);
    /// <summary>
    /// Each base constructor fills only one of the two error fields and leaves the other null, so
    /// HandleException reports to at most one of them.
    /// </summary>
    protected ErrorDelegateWithParameters errorCallbackWithParameters = null;
    protected ErrorDelegate errorCallback = null;
    /// <summary>
    /// Scheduler bound to the constructing thread's context; every success and error callback is
    /// started on it rather than on the thread that runs Callback.
    /// </summary>
    protected TaskScheduler uiScheduler;
    /// <summary>
    /// Opaque tag passed back to the tagged callbacks; it stays null when the untagged constructor
    /// is used.
    /// </summary>
    protected Object callParameter = null;

    /// <summary>
    /// Runs the stored work; the subclasses call their function here and then report its result or
    /// exception through uiScheduler.
    /// </summary>
    public abstract void Callback();

    /// <summary>
    /// Tagged form: callParameter is kept so both the success and the error callback receive it. A
    /// null error delegate means failures are not reported.
    /// </summary>
    public NGQueuedTask(ErrorDelegateWithParameters error, Object callParameter)
    {
      errorCallbackWithParameters = error;
      this.callParameter = callParameter;
      // Captured at construction, not in Callback, so results go back to the constructing thread's
      // context even when Callback is invoked from a different thread.
      uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
    }

    /// <summary>
    /// Untagged form: callParameter stays null and only the plain error delegate is stored.
    /// </summary>
    public NGQueuedTask(ErrorDelegate error)
    {
      errorCallback = error;
      uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
    }

    /// <summary>
    /// Schedules the exception onto uiScheduler for whichever error callback is set and returns at
    /// once, before that callback runs. With no error callback set, the exception is dropped.
    /// </summary>
    protected void HandleException(Exception ex)
    {
      // Started as a separate task on the captured scheduler with no cancellation, so the handler
      // runs after the current call stack has unwound.
      if (errorCallbackWithParameters!=null)
        Task.Factory.StartNew(() => errorCallbackWithParameters(ex, callParameter),
          System.Threading.CancellationToken.None,
          TaskCreationOptions.None,
          uiScheduler);
      if (errorCallback!=null)
        Task.Factory.StartNew(() => errorCallback(ex),
          System.Threading.CancellationToken.None,
          TaskCreationOptions.None,
          uiScheduler);
    }

  }




  /// <summary>
  /// One-argument variant: keeps the function and its single argument until Callback runs them.
  /// </summary>
  public class NGQueuedTask<ParameterType1, ReturnType> : NGQueuedTask
  {
    private ParameterType1 parameter1;
    /// <summary>
    /// Called exactly once per Callback; its return value is what the success callback receives.
    /// </summary>
    private Func<ParameterType1, ReturnType> methodToCall;
    /// <summary>
    /// Only the success field matching the chosen constructor is set; the other stays null, so at
    /// most one success callback fires.
    /// </summary>
    private SuccessDelegateWithParameters<ReturnType> successCallbackWithParameters = null;
    private SuccessDelegate<ReturnType> successCallback = null;


    /// <summary>
    /// Tagged constructor: pairs a tagged success callback with a tagged error callback, both of
    /// which receive callParameter.
    /// </summary>
    public NGQueuedTask(Func<ParameterType1, ReturnType> methodToCall, ParameterType1 parameter1, SuccessDelegateWithParameters<ReturnType> success, ErrorDelegateWithParameters error, Object callParameter) : base(error, callParameter)
    {
      this.parameter1 = parameter1;
      this.methodToCall = methodToCall;
      this.successCallbackWithParameters = success;
    }

    /// <summary>
    /// Untagged constructor: the success callback gets only the result and the error callback only
    /// the exception.
    /// </summary>
    public NGQueuedTask(Func<ParameterType1, ReturnType> methodToCall, ParameterType1 parameter1, SuccessDelegate<ReturnType> success, ErrorDelegate error): base(error)
    {
      this.parameter1 = parameter1;
      this.methodToCall = methodToCall;
      this.successCallback = success;
    }

    /// <summary>
    /// The try block covers both the function call and the scheduling of the success callback, so
    /// an exception from either goes to HandleException. An exception thrown inside the success
    /// callback itself happens later, in the scheduled task, and does not reach this catch.
    /// </summary>
    public override void Callback()
    {
      try
      {
        // The result is captured by the lambdas below, so the callback still gets this value when
        // it runs after Callback has returned.
        var result = methodToCall(parameter1);
        // Scheduled on uiScheduler, so the success handler runs on the constructing thread's
        // context; if that thread is blocked waiting, the handler waits too.
        if (successCallbackWithParameters != null)
          Task.Factory.StartNew(() => successCallbackWithParameters(result, callParameter), 
            System.Threading.CancellationToken.None,
            TaskCreationOptions.None,
            uiScheduler);
        if (successCallback!=null)
          Task.Factory.StartNew(() => successCallback(result),
            System.Threading.CancellationToken.None,
            TaskCreationOptions.None,
            uiScheduler);
      }
      catch (Exception ex)
      {
        // Covers any exception from the function, including one thrown by an argument check inside
        // it.
        HandleException(ex);
      }
    }
     
  }

  /// <summary>
  /// Two-argument variant; it works like the one-argument version, with the arguments kept in the
  /// order given to the constructor.
  /// </summary>
  public class NGQueuedTask<ParameterType1, ParameterType2, ReturnType> : NGQueuedTask
  {

    private ParameterType1 parameter1;
    private ParameterType2 parameter2;
    private Func<ParameterType1, ParameterType2, ReturnType> methodToCall;
    private SuccessDelegateWithParameters<ReturnType> successCallbackWithParameters = null;
    private SuccessDelegate<ReturnType> successCallback = null;

    /// <summary>
    /// Tagged two-argument constructor; parameter1 and parameter2 are passed to the function in
    /// that order.
    /// </summary>
    public NGQueuedTask(Func<ParameterType1, ParameterType2, ReturnType> methodToCall, ParameterType1 parameter1, ParameterType2 parameter2, SuccessDelegateWithParameters<ReturnType> success, ErrorDelegateWithParameters error, Object callParameter): base (error, callParameter)
    {
      this.parameter1 = parameter1;
      this.parameter2 = parameter2;
      this.methodToCall = methodToCall;
      this.successCallbackWithParameters = success;
    }

    public NGQueuedTask(Func<ParameterType1, ParameterType2, ReturnType> methodToCall, ParameterType1 parameter1, ParameterType2 parameter2, SuccessDelegate<ReturnType> success, ErrorDelegate error): base(error)
    {
      this.parameter1 = parameter1;
      this.parameter2 = parameter2;
      this.methodToCall = methodToCall;
      this.successCallback = success;
    }

    /// <summary>
    /// Calls the function with both stored arguments. A success callback is posted only if the call
    /// returns; otherwise the error callback is posted.
    /// </summary>
    public override void Callback()
    {
      try
      {
        var result = methodToCall(parameter1, parameter2);
        // The two null checks are independent, but the constructors set only one success field, so
        // at most one success callback is scheduled.
        if (this.successCallbackWithParameters != null)
          Task.Factory.StartNew(() => successCallbackWithParameters(result, callParameter),
            System.Threading.CancellationToken.None,
            TaskCreationOptions.None,
            uiScheduler);
        if (this.successCallback!=null)
          Task.Factory.StartNew(() => successCallback(result),
            System.Threading.CancellationToken.None,
            TaskCreationOptions.None,
            uiScheduler);
      }
      catch (Exception ex)
      {
        HandleException(ex);
      }
    }

  }

  /// <summary>
  /// Three-argument variant of the same pattern; the arguments are stored as given and are not
  /// copied or checked.
  /// </summary>
  public class NGQueuedTask<ParameterType1, ParameterType2, ParameterType3, ReturnType> : NGQueuedTask
  {

    private ParameterType1 parameter1;
    private ParameterType2 parameter2;
    private ParameterType3 parameter3;
    private Func<ParameterType1, ParameterType2, ParameterType3, ReturnType> methodToCall;
    private SuccessDelegateWithParameters<ReturnType> successCallbackWithParameters = null;
    private SuccessDelegate<ReturnType> successCallback = null;

    /// <summary>
    /// Tagged three-argument constructor; callParameter is forwarded to the base and returned to
    /// both callbacks.
    /// </summary>
    public NGQueuedTask(Func<ParameterType1, ParameterType2, ParameterType3, ReturnType> methodToCall, 
      ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, SuccessDelegateWithParameters<ReturnType> success, ErrorDelegateWithParameters error, Object callParameter): base(error, callParameter)
    {
      this.parameter1 = parameter1;
      this.parameter2 = parameter2;
      this.parameter3 = parameter3;
      this.methodToCall = methodToCall;
      this.successCallbackWithParameters = success;
    }

    public NGQueuedTask(Func<ParameterType1, ParameterType2, ParameterType3, ReturnType> methodToCall, ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, SuccessDelegate<ReturnType> success, ErrorDelegate error): base(error)
    {
      this.parameter1 = parameter1;
      this.parameter2 = parameter2;
      this.parameter3 = parameter3;
      this.methodToCall = methodToCall;
      this.successCallback = success;
    }

    /// <summary>
    /// Calls the function with the three stored arguments in order, then schedules the matching
    /// success callback, or the error callback if anything in the try block throws.
    /// </summary>
    public override void Callback()
    {
      try
      {
        var result = methodToCall(parameter1, parameter2, parameter3);
        if (this.successCallbackWithParameters != null)
          Task.Factory.StartNew(() => successCallbackWithParameters(result, callParameter),
            System.Threading.CancellationToken.None,
            TaskCreationOptions.None,
            uiScheduler);
        if (this.successCallback != null)
          Task.Factory.StartNew(() => successCallback(result),
            System.Threading.CancellationToken.None,
            TaskCreationOptions.None,
            uiScheduler);
      }
      catch (Exception ex)
      {
        HandleException(ex);
      }
    }

  }

  /// <summary>
  /// Four-argument variant: it stores the arguments at construction and uses them unchanged when
  /// Callback runs, however long after.
  /// </summary>
  public class NGQueuedTask<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ReturnType> : NGQueuedTask
  {

    private ParameterType1 parameter1;
    private ParameterType2 parameter2;
    private ParameterType3 parameter3;
    private ParameterType4 parameter4;
    private Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ReturnType> methodToCall;
    private SuccessDelegateWithParameters<ReturnType> successCallbackWithParameters = null;
    private SuccessDelegate<ReturnType> successCallback = null;

    /// <summary>
    /// Tagged four-argument constructor, for callers that want the success and error callbacks to
    /// receive callParameter.
    /// </summary>
    public NGQueuedTask(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ReturnType> methodToCall,
      ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, SuccessDelegateWithParameters<ReturnType> success, ErrorDelegateWithParameters error, Object callParameter): base (error, callParameter)
    {
      this.parameter1 = parameter1;
      this.parameter2 = parameter2;
      this.parameter3 = parameter3;
      this.parameter4 = parameter4;
      this.methodToCall = methodToCall;
      this.successCallbackWithParameters = success;
    }

    public NGQueuedTask(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ReturnType> methodToCall, ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, SuccessDelegate<ReturnType> success, ErrorDelegate error): base(error)
    {
      this.parameter1 = parameter1;
      this.parameter2 = parameter2;
      this.parameter3 = parameter3;
      this.parameter4 = parameter4;
      this.methodToCall = methodToCall;
      this.successCallback = success;
    }

    /// <summary>
    /// Calls the function with the four stored arguments, parameter1 to parameter4. The result
    /// reaches the success callback only through uiScheduler.
    /// </summary>
    public override void Callback()
    {
      try
      {
        var result = methodToCall(parameter1, parameter2, parameter3, parameter4);
        if (this.successCallbackWithParameters != null)
          Task.Factory.StartNew(() => successCallbackWithParameters(result, callParameter),
            System.Threading.CancellationToken.None,
            TaskCreationOptions.None,
            uiScheduler);
        if (this.successCallback != null)
          Task.Factory.StartNew(() => successCallback(result),
            System.Threading.CancellationToken.None,
            TaskCreationOptions.None,
            uiScheduler);
      }
      catch (Exception ex)
      {
        HandleException(ex);
      }
    }

  }

  /// <summary>
  /// Five-argument variant; its construction and Callback follow the same order as the smaller
  /// arities.
  /// </summary>
  public class NGQueuedTask<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ReturnType> : NGQueuedTask
  {

    private ParameterType1 parameter1;
    private ParameterType2 parameter2;
    private ParameterType3 parameter3;
    private ParameterType4 parameter4;
    private ParameterType5 parameter5;
    private Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ReturnType> methodToCall;
    private SuccessDelegateWithParameters<ReturnType> successCallbackWithParameters = null;
    private SuccessDelegate<ReturnType> successCallback = null;

    /// <summary>
    /// Tagged five-argument constructor; the base captures the scheduler before the fields below
    /// are assigned.
    /// </summary>
    public NGQueuedTask(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ReturnType> methodToCall,
      ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, ParameterType5 parameter5, SuccessDelegateWithParameters<ReturnType> success, ErrorDelegateWithParameters error, Object callParameter)
      : base(error, callParameter)
    {
      this.parameter1 = parameter1;
      this.parameter2 = parameter2;
      this.parameter3 = parameter3;
      this.parameter4 = parameter4;
      this.parameter5 = parameter5;
      this.methodToCall = methodToCall;
      this.successCallbackWithParameters = success;
    }

    public NGQueuedTask(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ReturnType> methodToCall,
      ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, ParameterType5 parameter5, SuccessDelegate<ReturnType> success, ErrorDelegate error)
      : base(error)
    {
      this.parameter1 = parameter1;
      this.parameter2 = parameter2;
      this.parameter3 = parameter3;
      this.parameter4 = parameter4;
      this.parameter5 = parameter5;
      this.methodToCall = methodToCall;
      this.successCallback = success;
    }

    /// <summary>
    /// Calls the function with the five stored arguments; any exception becomes an error callback
    /// on uiScheduler rather than leaving Callback.
    /// </summary>
    public override void Callback()
    {
      try
      {
        var result = methodToCall(parameter1, parameter2, parameter3, parameter4, parameter5);
        if (this.successCallbackWithParameters != null)
          Task.Factory.StartNew(() => successCallbackWithParameters(result, callParameter),
            System.Threading.CancellationToken.None,
            TaskCreationOptions.None,
            uiScheduler);
        if (this.successCallback != null)
          Task.Factory.StartNew(() => successCallback(result),
            System.Threading.CancellationToken.None,
            TaskCreationOptions.None,
            uiScheduler);
      }
      catch (Exception ex)
      {
        HandleException(ex);
      }
    }

  }

  /// <summary>
  /// Six-argument variant; the success callback receives only the return value, never the
  /// arguments.
  /// </summary>
  public class NGQueuedTask<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ReturnType> : NGQueuedTask
  {

    private ParameterType1 parameter1;
    private ParameterType2 parameter2;
    private ParameterType3 parameter3;
    private ParameterType4 parameter4;
    private ParameterType5 parameter5;
    private ParameterType6 parameter6;
    private Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ReturnType> methodToCall;
    private SuccessDelegateWithParameters<ReturnType> successCallbackWithParameters = null;
    private SuccessDelegate<ReturnType> successCallback = null;

    /// <summary>
    /// Tagged six-argument constructor; a null success delegate means a successful result is
    /// computed but not reported.
    /// </summary>
    public NGQueuedTask(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ReturnType> methodToCall,
      ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, ParameterType5 parameter5, ParameterType6 parameter6, SuccessDelegateWithParameters<ReturnType> success, ErrorDelegateWithParameters error, Object callParameter) : base(error, callParameter)
    {
      this.parameter1 = parameter1;
      this.parameter2 = parameter2;
      this.parameter3 = parameter3;
      this.parameter4 = parameter4;
      this.parameter5 = parameter5;
      this.parameter6 = parameter6;
      this.methodToCall = methodToCall;
      this.successCallbackWithParameters = success;
    }

    public NGQueuedTask(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ReturnType> methodToCall,
      ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, ParameterType5 parameter5, ParameterType6 parameter6, SuccessDelegate<ReturnType> success, ErrorDelegate error) : base(error)
    {
      this.parameter1 = parameter1;
      this.parameter2 = parameter2;
      this.parameter3 = parameter3;
      this.parameter4 = parameter4;
      this.parameter5 = parameter5;
      this.parameter6 = parameter6;
      this.methodToCall = methodToCall;
      this.successCallback = success;
    }

    /// <summary>
    /// Calls the function with the six stored arguments in declaration order, then reports on
    /// uiScheduler.
    /// </summary>
    public override void Callback()
    {
      try
      {
        var result = methodToCall(parameter1, parameter2, parameter3, parameter4, parameter5, parameter6);
        if (this.successCallbackWithParameters != null)
          Task.Factory.StartNew(() => successCallbackWithParameters(result, callParameter),
            System.Threading.CancellationToken.None,
            TaskCreationOptions.None,
            uiScheduler);
        if (this.successCallback != null)
          Task.Factory.StartNew(() => successCallback(result),
            System.Threading.CancellationToken.None,
            TaskCreationOptions.None,
            uiScheduler);
      }
      catch (Exception ex)
      {
        HandleException(ex);
      }
    }

  }

  /// <summary>
  /// Seven-argument variant; each argument is held in its own typed field, so no boxing or casting
  /// is needed when Callback runs.
  /// </summary>
  public class NGQueuedTask<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ParameterType7, ReturnType> : NGQueuedTask
  {

    private ParameterType1 parameter1;
    private ParameterType2 parameter2;
    private ParameterType3 parameter3;
    private ParameterType4 parameter4;
    private ParameterType5 parameter5;
    private ParameterType6 parameter6;
    private ParameterType7 parameter7;
    private Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ParameterType7, ReturnType> methodToCall;
    private SuccessDelegateWithParameters<ReturnType> successCallbackWithParameters = null;
    private SuccessDelegate<ReturnType> successCallback = null;

    /// <summary>
    /// Tagged seven-argument constructor; the tag is stored once in the base and shared by both
    /// callbacks.
    /// </summary>
    public NGQueuedTask(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ParameterType7, ReturnType> methodToCall,
      ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, ParameterType5 parameter5, ParameterType6 parameter6, ParameterType7 parameter7, SuccessDelegateWithParameters<ReturnType> success, ErrorDelegateWithParameters error, Object callParameter) : base(error, callParameter)
    {
      this.parameter1 = parameter1;
      this.parameter2 = parameter2;
      this.parameter3 = parameter3;
      this.parameter4 = parameter4;
      this.parameter5 = parameter5;
      this.parameter6 = parameter6;
      this.parameter7 = parameter7;
      this.methodToCall = methodToCall;
      this.successCallbackWithParameters = success;
    }

    public NGQueuedTask(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ParameterType7, ReturnType> methodToCall,
      ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, ParameterType5 parameter5, ParameterType6 parameter6, ParameterType7 parameter7, SuccessDelegate<ReturnType> success, ErrorDelegate error) : base(error)
    {
      this.parameter1 = parameter1;
      this.parameter2 = parameter2;
      this.parameter3 = parameter3;
      this.parameter4 = parameter4;
      this.parameter5 = parameter5;
      this.parameter6 = parameter6;
      this.parameter7 = parameter7;
      this.methodToCall = methodToCall;
      this.successCallback = success;
    }

    /// <summary>
    /// Calls the function with the seven stored arguments; the success and error outcomes are
    /// mutually exclusive for a single Callback.
    /// </summary>
    public override void Callback()
    {
      try
      {
        var result = methodToCall(parameter1, parameter2, parameter3, parameter4, parameter5, parameter6, parameter7);
        if (this.successCallbackWithParameters != null)
          Task.Factory.StartNew(() => successCallbackWithParameters(result, callParameter),
            System.Threading.CancellationToken.None,
            TaskCreationOptions.None,
            uiScheduler);
        if (this.successCallback != null)
          Task.Factory.StartNew(() => successCallback(result),
            System.Threading.CancellationToken.None,
            TaskCreationOptions.None,
            uiScheduler);
      }
      catch (Exception ex)
      {
        HandleException(ex);
      }
    }

  }

  /// <summary>
  /// Eight-argument variant, the largest arity here; calls with more arguments need their values
  /// grouped into one argument.
  /// </summary>
  public class NGQueuedTask<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ParameterType7, ParameterType8, ReturnType> : NGQueuedTask
  {

    private ParameterType1 parameter1;
    private ParameterType2 parameter2;
    private ParameterType3 parameter3;
    private ParameterType4 parameter4;
    private ParameterType5 parameter5;
    private ParameterType6 parameter6;
    private ParameterType7 parameter7;
    private ParameterType8 parameter8;
    private Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ParameterType7, ParameterType8, ReturnType> methodToCall;
    private SuccessDelegateWithParameters<ReturnType> successCallbackWithParameters = null;
    private SuccessDelegate<ReturnType> successCallback = null;

    /// <summary>
    /// Tagged eight-argument constructor; it must run on the thread whose synchronization context
    /// should receive the callbacks.
    /// </summary>
    public NGQueuedTask(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ParameterType7, ParameterType8, ReturnType> methodToCall,
      ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, ParameterType5 parameter5, ParameterType6 parameter6, ParameterType7 parameter7, ParameterType8 parameter8, SuccessDelegateWithParameters<ReturnType> success, ErrorDelegateWithParameters error, Object callParameter) : base(error, callParameter)
    {
      this.parameter1 = parameter1;
      this.parameter2 = parameter2;
      this.parameter3 = parameter3;
      this.parameter4 = parameter4;
      this.parameter5 = parameter5;
      this.parameter6 = parameter6;
      this.parameter7 = parameter7;
      this.parameter8 = parameter8;
      this.methodToCall = methodToCall;
      this.successCallbackWithParameters = success;
    }

    public NGQueuedTask(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ParameterType7, ParameterType8, ReturnType> methodToCall,
      ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, ParameterType5 parameter5, ParameterType6 parameter6, ParameterType7 parameter7, ParameterType8 parameter8, SuccessDelegate<ReturnType> success, ErrorDelegate error) : base(error)
    {
      this.parameter1 = parameter1;
      this.parameter2 = parameter2;
      this.parameter3 = parameter3;
      this.parameter4 = parameter4;
      this.parameter5 = parameter5;
      this.parameter6 = parameter6;
      this.parameter7 = parameter7;
      this.parameter8 = parameter8;
      this.methodToCall = methodToCall;
      this.successCallback = success;
    }

    /// <summary>
    /// Calls the function with all eight stored arguments, then posts the success or error callback
    /// to uiScheduler.
    /// </summary>
    public override void Callback()
    {
      try
      {
        var result = methodToCall(parameter1, parameter2, parameter3, parameter4, parameter5, parameter6, parameter7, parameter8);
        if (this.successCallbackWithParameters != null)
          Task.Factory.StartNew(() => successCallbackWithParameters(result, callParameter),
            System.Threading.CancellationToken.None,
            TaskCreationOptions.None,
            uiScheduler);
        if (this.successCallback != null)
          Task.Factory.StartNew(() => successCallback(result),
            System.Threading.CancellationToken.None,
            TaskCreationOptions.None,
            uiScheduler);
      }
      catch (Exception ex)
      {
        HandleException(ex);
      }
    }

  }
}
