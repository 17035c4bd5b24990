/*
 * Runs a caller-supplied method with one to eight stored arguments plus a progress delegate, then
 * reports the outcome through callbacks scheduled on uiScheduler. The abstract base holds the
 * progress and cancelled callbacks and the shared isCancelled flag. Each generic subclass stores
 * only its arguments, the method and the success callbacks. When Callback runs, the method
 * executes on the calling thread, and each progress report goes through HandleProgress, which runs
 * the progress callbacks on uiScheduler and waits so they can set the cancel flag. After the
 * method returns, either the success or the cancelled callbacks are queued on uiScheduler, and an
 * exception from the method goes to HandleException.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZalvaRo
{
    /// <summary>
    /// Shared base for every arity: it keeps both families of progress and cancelled callbacks and
    /// the isCancelled flag. HandleProgress writes that flag, and each subclass's Callback reads it
    /// to choose between the success and cancelled paths.
    /// </summary>
    public abstract class NGQueuedTaskWithProgress : NGQueuedTask
    {
        /// <summary>
        /// Progress callback that also receives the callParameter given to the parameterised
        /// constructor; cancel is passed by ref so the callback can set it to true to ask the
        /// running method to stop.
        /// </summary>
        public delegate void ProgressDelegateWithParameters(int progress, object additionalInfo, ref bool cancel, object callParameter);
        /// <summary>
        /// Progress callback without callParameter. This is also the type the called method gets as
        /// its last argument, and HandleProgress matches it, so the method reports to
        /// HandleProgress rather than to the caller's callback directly.
        /// </summary>
        public delegate void ProgressDelegate(int progress, object additionalInfo, ref bool cancel);

        /// <summary>
        /// Runs instead of the success callback when the last progress report ended with cancel
        /// set, and gets the callParameter back.
        /// </summary>
        public delegate void CancelledDelegateWithParameters(object callParameter);
        public delegate void CancelledDelegate();

        /// <summary>
        /// Outcome of the most recent HandleProgress call. It starts false, so a method that never
        /// reports progress always ends on the success path; each report overwrites it, so only the
        /// last report's cancel value counts.
        /// </summary>
        protected bool isCancelled;

        /// <summary>
        /// Filled only by the plain constructor; the other constructor fills
        /// progressCallBackWithParameters instead, and the unused field stays null and is skipped
        /// by the null checks in HandleProgress.
        /// </summary>
        protected ProgressDelegate progressCallBack;
        protected ProgressDelegateWithParameters progressCallBackWithParameters;
        /// <summary>
        /// Paired the same way: cancelledCallBack comes from the plain constructor,
        /// cancelledCallBackWithParameters from the parameterised one.
        /// </summary>
        protected CancelledDelegate cancelledCallBack;
        protected CancelledDelegateWithParameters cancelledCallBackWithParameters;

        /// <summary>
        /// Plain form: error goes to the base constructor, and progress and cancelled are kept for
        /// later. Either may be null, because every invocation of them checks for null first.
        /// </summary>
        public NGQueuedTaskWithProgress(ErrorDelegate error, ProgressDelegate progress, CancelledDelegate cancelled) : base(error)
        {
            progressCallBack = progress;
            cancelledCallBack = cancelled;
        }

        /// <summary>
        /// Parameterised form: callParameter goes to the base together with error, and is later
        /// passed to every WithParameters callback.
        /// </summary>
        public NGQueuedTaskWithProgress(ErrorDelegateWithParameters error, ProgressDelegateWithParameters progress, CancelledDelegateWithParameters cancelled, object callParameter) : base(error, callParameter)
        {
            progressCallBackWithParameters = progress;
            cancelledCallBackWithParameters = cancelled;
        }

        /// <summary>
        /// Bridge between the running method and the progress callbacks. A ref parameter cannot be
        /// captured by a lambda, so cancel is copied into cancelHelp, the task works on that copy,
        /// and the value is written back once the task has finished.
        /// </summary>
        protected void HandleProgress(int progress, object additionalInfo, ref bool cancel)
        {
            var cancelHelp = cancel;
            // Both progress callbacks run in one task and share cancelHelp, so if both were set
            // the second would see whatever cancel value the first left.
            var progressTask = new Task(() => {
                if (progressCallBack != null)
                    progressCallBack(progress, additionalInfo, ref cancelHelp);
                if (progressCallBackWithParameters != null)
                    progressCallBackWithParameters(progress, additionalInfo, ref cancelHelp, callParameter);
            });
            // Starts the task on uiScheduler and blocks the calling thread until the callbacks
            // finish, so the value copied back below is final. If a callback throws, Task.WaitAll
            // rethrows it as an AggregateException into the called method.
            progressTask.Start(uiScheduler);
            Task.WaitAll(progressTask);
            // Example: the method calls its progress delegate with 40 and cancel false; the
            // callback sets it true, so the caller's variable and isCancelled both become true
            // here. A later report made with false whose callback leaves it false sets isCancelled
            // back to false.
            cancel = cancelHelp;
            isCancelled = cancelHelp;
        }
    }

    /// <summary>
    /// One-argument form: stores the argument and the method until Callback runs them; the classes
    /// below repeat this pattern for two to eight arguments.
    /// </summary>
    public class NGQueuedTaskWithProgress<ParameterType1, ReturnType> : NGQueuedTaskWithProgress
    {
        private ParameterType1 parameter1;

        /// <summary>
        /// Method run by Callback; HandleProgress is always passed as its last argument, which is
        /// how it reports progress and learns whether to stop.
        /// </summary>
        private Func<ParameterType1, ProgressDelegate, ReturnType> methodToCall;

        /// <summary>
        /// Only the success callback matching the chosen constructor is set; the other stays null
        /// and is skipped.
        /// </summary>
        private SuccessDelegateWithParameters<ReturnType> successCallbackWithParameters;
        private SuccessDelegate<ReturnType> successCallback;

        /// <summary>
        /// Parameterised constructor: fills the WithParameters callbacks and callParameter, leaving
        /// successCallback and the plain progress and cancelled callbacks null.
        /// </summary>
        public NGQueuedTaskWithProgress(Func<ParameterType1, ProgressDelegate, ReturnType> methodToCall, ParameterType1 parameter1, SuccessDelegateWithParameters<ReturnType> success, ErrorDelegateWithParameters error, CancelledDelegateWithParameters cancelled, ProgressDelegateWithParameters progress, object callParameter) : base(error, progress, cancelled, callParameter)
        {
            this.parameter1 = parameter1;
            this.methodToCall = methodToCall;
            this.successCallbackWithParameters = success;
        }

        /// <summary>
        /// Plain constructor: the argument order is success, error, cancelled, progress, while the
        /// base constructor takes error, progress, cancelled; callParameter is not passed on here.
        /// </summary>
        public NGQueuedTaskWithProgress(Func<ParameterType1, ProgressDelegate, ReturnType> methodToCall, ParameterType1 parameter1, SuccessDelegate<ReturnType> success, ErrorDelegate error, CancelledDelegate cancelled, ProgressDelegate progress) : base(error, progress, cancelled)
        {
            this.parameter1 = parameter1;
            this.methodToCall = methodToCall;
            this.successCallback = success;
        }

        /// <summary>
        /// Runs the method synchronously on whatever thread calls Callback, then queues one outcome
        /// path on uiScheduler without waiting for it.
        /// </summary>
        public override void Callback()
        {
            try
            {
                // HandleProgress is passed as a method group converted to ProgressDelegate; every
                // report the method makes goes through it and may change isCancelled.
                var result = methodToCall(parameter1, HandleProgress);
                // isCancelled is read inside the task, after the method has returned, so it holds
                // the last report's outcome. If it is set, the result is discarded and only the
                // cancelled callbacks run. The task is not awaited, so an exception from these
                // callbacks stays on that task and does not reach the catch below.
                Task.Factory.StartNew(() => { if (!isCancelled) { if (successCallbackWithParameters != null) successCallbackWithParameters(result, callParameter); if (successCallback != null) successCallback(result); } else { if (cancelledCallBackWithParameters != null) cancelledCallBackWithParameters(callParameter); if (cancelledCallBack != null) cancelledCallBack(); } }, CancellationToken.None, TaskCreationOptions.None, uiScheduler);
            }
            catch (Exception ex)
            {
                // Receives exceptions thrown by the method, including a progress callback failure
                // rethrown by HandleProgress that the method does not catch; no success or
                // cancelled callback is queued in that case.
                HandleException(ex);
            }
        }
    }

    /// <summary>
    /// Two-argument form, with the same flow as the one-argument class and one more stored
    /// argument.
    /// </summary>
    public class NGQueuedTaskWithProgress<ParameterType1, ParameterType2, ReturnType> : NGQueuedTaskWithProgress
    {
        private ParameterType1 parameter1;
        private ParameterType2 parameter2;

        /// <summary>
        /// Receives the two stored arguments in order, followed by HandleProgress.
        /// </summary>
        private Func<ParameterType1, ParameterType2, ProgressDelegate, ReturnType> methodToCall;

        private SuccessDelegateWithParameters<ReturnType> successCallbackWithParameters;
        private SuccessDelegate<ReturnType> successCallback;

        /// <summary>
        /// callParameter may be any object; it is handed to the base and given to every
        /// WithParameters callback, including the cancelled one.
        /// </summary>
        public NGQueuedTaskWithProgress(Func<ParameterType1, ParameterType2, ProgressDelegate, ReturnType> methodToCall, ParameterType1 parameter1, ParameterType2 parameter2, SuccessDelegateWithParameters<ReturnType> success, ErrorDelegateWithParameters error, CancelledDelegateWithParameters cancelled, ProgressDelegateWithParameters progress, object callParameter) : base(error, progress, cancelled, callParameter)
        {
            this.parameter1 = parameter1;
            this.parameter2 = parameter2;
            this.methodToCall = methodToCall;
            this.successCallbackWithParameters = success;
        }

        /// <summary>
        /// Chosen when the caller passes plain delegates; the WithParameters fields stay null, so
        /// only the plain callbacks ever fire.
        /// </summary>
        public NGQueuedTaskWithProgress(Func<ParameterType1, ParameterType2, ProgressDelegate, ReturnType> methodToCall, ParameterType1 parameter1, ParameterType2 parameter2, SuccessDelegate<ReturnType> success, ErrorDelegate error, CancelledDelegate cancelled, ProgressDelegate progress) : base(error, progress, cancelled)
        {
            this.parameter1 = parameter1;
            this.parameter2 = parameter2;
            this.methodToCall = methodToCall;
            this.successCallback = success;
        }

        public override void Callback()
        {
            try
            {
                // Blocks until the method returns; during that time every progress report also
                // blocks it while uiScheduler runs the progress callbacks.
                var result = methodToCall(parameter1, parameter2, HandleProgress);
                // Success and cancelled are exclusive: success gets the result, cancelled gets
                // only callParameter or nothing.
                Task.Factory.StartNew(() => { if (!isCancelled) { if (successCallbackWithParameters != null) successCallbackWithParameters(result, callParameter); if (successCallback != null) successCallback(result); } else { if (cancelledCallBackWithParameters != null) cancelledCallBackWithParameters(callParameter); if (cancelledCallBack != null) cancelledCallBack(); } }, CancellationToken.None, TaskCreationOptions.None, uiScheduler);
            }
            catch (Exception ex)
            {
                // Exceptions from the method end here instead of in the success or cancelled
                // callbacks.
                HandleException(ex);
            }
        }
    }

    /// <summary>
    /// Three-argument form with the same flow as the classes above.
    /// </summary>
    public class NGQueuedTaskWithProgress<ParameterType1, ParameterType2, ParameterType3, ReturnType> : NGQueuedTaskWithProgress
    {
        private ParameterType1 parameter1;
        private ParameterType2 parameter2;
        private ParameterType3 parameter3;

        /// <summary>
        /// Called with the three stored arguments and then HandleProgress.
        /// </summary>
        private Func<ParameterType1, ParameterType2, ParameterType3, ProgressDelegate, ReturnType> methodToCall;

        private SuccessDelegateWithParameters<ReturnType> successCallbackWithParameters;
        private SuccessDelegate<ReturnType> successCallback;

        public NGQueuedTaskWithProgress(Func<ParameterType1, ParameterType2, ParameterType3, ProgressDelegate, ReturnType> methodToCall, ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, SuccessDelegateWithParameters<ReturnType> success, ErrorDelegateWithParameters error, CancelledDelegateWithParameters cancelled, ProgressDelegateWithParameters progress, object callParameter) : base(error, progress, cancelled, callParameter)
        {
            this.parameter1 = parameter1;
            this.parameter2 = parameter2;
            this.parameter3 = parameter3;
            this.methodToCall = methodToCall;
            this.successCallbackWithParameters = success;
        }

        public NGQueuedTaskWithProgress(Func<ParameterType1, ParameterType2, ParameterType3, ProgressDelegate, ReturnType> methodToCall, ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, SuccessDelegate<ReturnType> success, ErrorDelegate error, CancelledDelegate cancelled, ProgressDelegate progress) : base(error, progress, cancelled)
        {
            this.parameter1 = parameter1;
            this.parameter2 = parameter2;
            this.parameter3 = parameter3;
            this.methodToCall = methodToCall;
            this.successCallback = success;
        }

        public override void Callback()
        {
            try
            {
                // Example: the method reports 10, 60 and 100 with one cancel variable; the
                // callback at 60 sets it true, and the call at 100 passes true back unchanged, so
                // isCancelled ends true and the cancelled path runs.
                var result = methodToCall(parameter1, parameter2, parameter3, HandleProgress);
                // Both callbacks of the chosen family run in order if both are non-null: first the
                // WithParameters one, then the plain one.
                Task.Factory.StartNew(() => { if (!isCancelled) { if (successCallbackWithParameters != null) successCallbackWithParameters(result, callParameter); if (successCallback != null) successCallback(result); } else { if (cancelledCallBackWithParameters != null) cancelledCallBackWithParameters(callParameter); if (cancelledCallBack != null) cancelledCallBack(); } }, CancellationToken.None, TaskCreationOptions.None, uiScheduler);
            }
            catch (Exception ex)
            {
                // Because Callback catches here, a failing method does not propagate to whoever
                // invoked Callback.
                HandleException(ex);
            }
        }
    }

    /// <summary>
    /// Four-argument form with the same flow as the classes above.
    /// </summary>
    public class NGQueuedTaskWithProgress<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ReturnType> : NGQueuedTaskWithProgress
    {
        private ParameterType1 parameter1;
        private ParameterType2 parameter2;
        private ParameterType3 parameter3;
        private ParameterType4 parameter4;

        /// <summary>
        /// The method gets the four stored arguments and HandleProgress; it decides itself whether
        /// to stop once cancel comes back true.
        /// </summary>
        private Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ProgressDelegate, ReturnType> methodToCall;

        private SuccessDelegateWithParameters<ReturnType> successCallbackWithParameters;
        private SuccessDelegate<ReturnType> successCallback;

        public NGQueuedTaskWithProgress(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ProgressDelegate, ReturnType> methodToCall, ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, SuccessDelegateWithParameters<ReturnType> success, ErrorDelegateWithParameters error, CancelledDelegateWithParameters cancelled, ProgressDelegateWithParameters progress, object callParameter) : base(error, progress, cancelled, callParameter)
        {
            this.parameter1 = parameter1;
            this.parameter2 = parameter2;
            this.parameter3 = parameter3;
            this.parameter4 = parameter4;
            this.methodToCall = methodToCall;
            this.successCallbackWithParameters = success;
        }

        public NGQueuedTaskWithProgress(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ProgressDelegate, ReturnType> methodToCall, ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, SuccessDelegate<ReturnType> success, ErrorDelegate error, CancelledDelegate cancelled, ProgressDelegate progress) : base(error, progress, cancelled)
        {
            this.parameter1 = parameter1;
            this.parameter2 = parameter2;
            this.parameter3 = parameter3;
            this.parameter4 = parameter4;
            this.methodToCall = methodToCall;
            this.successCallback = success;
        }

        public override void Callback()
        {
            try
            {
                // Runs on the calling thread; only the progress, success and cancelled callbacks
                // are moved to uiScheduler.
                var result = methodToCall(parameter1, parameter2, parameter3, parameter4, HandleProgress);
                // The outcome task is started on uiScheduler with CancellationToken.None and
                // default options, so it always runs once queued.
                Task.Factory.StartNew(() => { if (!isCancelled) { if (successCallbackWithParameters != null) successCallbackWithParameters(result, callParameter); if (successCallback != null) successCallback(result); } else { if (cancelledCallBackWithParameters != null) cancelledCallBackWithParameters(callParameter); if (cancelledCallBack != null) cancelledCallBack(); } }, CancellationToken.None, TaskCreationOptions.None, uiScheduler);
            }
            catch (Exception ex)
            {
                // Hands the method's exception to the base handler; the outcome task is never
                // created.
                HandleException(ex);
            }
        }
    }

    /// <summary>
    /// Five-argument form with the same flow as the classes above.
    /// </summary>
    public class NGQueuedTaskWithProgress<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ReturnType> : NGQueuedTaskWithProgress
    {
        private ParameterType1 parameter1;
        private ParameterType2 parameter2;
        private ParameterType3 parameter3;
        private ParameterType4 parameter4;
        private ParameterType5 parameter5;

        /// <summary>
        /// Method taking the five stored arguments and then HandleProgress.
        /// </summary>
        private Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ProgressDelegate, ReturnType> methodToCall;

        private SuccessDelegateWithParameters<ReturnType> successCallbackWithParameters;
        private SuccessDelegate<ReturnType> successCallback;

        public NGQueuedTaskWithProgress(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ProgressDelegate, ReturnType> methodToCall, ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, ParameterType5 parameter5, SuccessDelegateWithParameters<ReturnType> success, ErrorDelegateWithParameters error, CancelledDelegateWithParameters cancelled, ProgressDelegateWithParameters progress, object callParameter) : base(error, progress, cancelled, callParameter)
        {
            this.parameter1 = parameter1;
            this.parameter2 = parameter2;
            this.parameter3 = parameter3;
            this.parameter4 = parameter4;
            this.parameter5 = parameter5;
            this.methodToCall = methodToCall;
            this.successCallbackWithParameters = success;
        }

        public NGQueuedTaskWithProgress(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ProgressDelegate, ReturnType> methodToCall, ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, ParameterType5 parameter5, SuccessDelegate<ReturnType> success, ErrorDelegate error, CancelledDelegate cancelled, ProgressDelegate progress) : base(error, progress, cancelled)
        {
            this.parameter1 = parameter1;
            this.parameter2 = parameter2;
            this.parameter3 = parameter3;
            this.parameter4 = parameter4;
            this.parameter5 = parameter5;
            this.methodToCall = methodToCall;
            this.successCallback = success;
        }

        public override void Callback()
        {
            try
            {
                // The returned value is kept even if cancel was set; it is simply not passed to
                // any callback in that case.
                var result = methodToCall(parameter1, parameter2, parameter3, parameter4, parameter5, HandleProgress);
                // Which branch runs depends only on isCancelled, not on the result value; a null
                // or default result still goes to the success callbacks.
                Task.Factory.StartNew(() => { if (!isCancelled) { if (successCallbackWithParameters != null) successCallbackWithParameters(result, callParameter); if (successCallback != null) successCallback(result); } else { if (cancelledCallBackWithParameters != null) cancelledCallBackWithParameters(callParameter); if (cancelledCallBack != null) cancelledCallBack(); } }, CancellationToken.None, TaskCreationOptions.None, uiScheduler);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }
    }

    /// <summary>
    /// Six-argument form with the same flow as the classes above.
    /// </summary>
    public class NGQueuedTaskWithProgress<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ReturnType> : NGQueuedTaskWithProgress
    {
        private ParameterType1 parameter1;
        private ParameterType2 parameter2;
        private ParameterType3 parameter3;
        private ParameterType4 parameter4;
        private ParameterType5 parameter5;
        private ParameterType6 parameter6;

        /// <summary>
        /// Method taking the six stored arguments in order, then HandleProgress.
        /// </summary>
        private Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ProgressDelegate, ReturnType> methodToCall;

        private SuccessDelegateWithParameters<ReturnType> successCallbackWithParameters;
        private SuccessDelegate<ReturnType> successCallback;

        public NGQueuedTaskWithProgress(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ProgressDelegate, ReturnType> methodToCall, ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, ParameterType5 parameter5, ParameterType6 parameter6, SuccessDelegateWithParameters<ReturnType> success, ErrorDelegateWithParameters error, CancelledDelegateWithParameters cancelled, ProgressDelegateWithParameters progress, object callParameter) : base(error, progress, cancelled, callParameter)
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

        public NGQueuedTaskWithProgress(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ProgressDelegate, ReturnType> methodToCall, ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, ParameterType5 parameter5, ParameterType6 parameter6, SuccessDelegate<ReturnType> success, ErrorDelegate error, CancelledDelegate cancelled, ProgressDelegate progress) : base(error, progress, cancelled)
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

        public override void Callback()
        {
            try
            {
                // Progress reports made here block this thread until uiScheduler has run the
                // progress callbacks.
                var result = methodToCall(parameter1, parameter2, parameter3, parameter4, parameter5, parameter6, HandleProgress);
                // Fire-and-forget: Callback returns as soon as this task is queued, before any
                // success or cancelled callback has run.
                Task.Factory.StartNew(() => { if (!isCancelled) { if (successCallbackWithParameters != null) successCallbackWithParameters(result, callParameter); if (successCallback != null) successCallback(result); } else { if (cancelledCallBackWithParameters != null) cancelledCallBackWithParameters(callParameter); if (cancelledCallBack != null) cancelledCallBack(); } }, CancellationToken.None, TaskCreationOptions.None, uiScheduler);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }
    }

    /// <summary>
    /// Seven-argument form with the same flow as the classes above.
    /// </summary>
    public class NGQueuedTaskWithProgress<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ParameterType7, ReturnType> : NGQueuedTaskWithProgress
    {
        private ParameterType1 parameter1;
        private ParameterType2 parameter2;
        private ParameterType3 parameter3;
        private ParameterType4 parameter4;
        private ParameterType5 parameter5;
        private ParameterType6 parameter6;
        private ParameterType7 parameter7;

        /// <summary>
        /// Method taking the seven stored arguments, then HandleProgress.
        /// </summary>
        private Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ParameterType7, ProgressDelegate, ReturnType> methodToCall;

        private SuccessDelegateWithParameters<ReturnType> successCallbackWithParameters;
        private SuccessDelegate<ReturnType> successCallback;

        public NGQueuedTaskWithProgress(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ParameterType7, ProgressDelegate, ReturnType> methodToCall, ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, ParameterType5 parameter5, ParameterType6 parameter6, ParameterType7 parameter7, SuccessDelegateWithParameters<ReturnType> success, ErrorDelegateWithParameters error, CancelledDelegateWithParameters cancelled, ProgressDelegateWithParameters progress, object callParameter) : base(error, progress, cancelled, callParameter)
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

        public NGQueuedTaskWithProgress(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ParameterType7, ProgressDelegate, ReturnType> methodToCall, ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, ParameterType5 parameter5, ParameterType6 parameter6, ParameterType7 parameter7, SuccessDelegate<ReturnType> success, ErrorDelegate error, CancelledDelegate cancelled, ProgressDelegate progress) : base(error, progress, cancelled)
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

        public override void Callback()
        {
            try
            {
                // If the method never calls its progress delegate, isCancelled stays false and the
                // success path always follows.
                var result = methodToCall(parameter1, parameter2, parameter3, parameter4, parameter5, parameter6, parameter7, HandleProgress);
                // Same outcome choice as the smaller arities; the cancelled callbacks never see
                // the result.
                Task.Factory.StartNew(() => { if (!isCancelled) { if (successCallbackWithParameters != null) successCallbackWithParameters(result, callParameter); if (successCallback != null) successCallback(result); } else { if (cancelledCallBackWithParameters != null) cancelledCallBackWithParameters(callParameter); if (cancelledCallBack != null) cancelledCallBack(); } }, CancellationToken.None, TaskCreationOptions.None, uiScheduler);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }
    }

    /// <summary>
    /// Eight-argument form, the largest arity here, with the same flow as the classes above.
    /// </summary>
    public class NGQueuedTaskWithProgress<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ParameterType7, ParameterType8, ReturnType> : NGQueuedTaskWithProgress
    {
        private ParameterType1 parameter1;
        private ParameterType2 parameter2;
        private ParameterType3 parameter3;
        private ParameterType4 parameter4;
        private ParameterType5 parameter5;
        private ParameterType6 parameter6;
        private ParameterType7 parameter7;
        private ParameterType8 parameter8;

        /// <summary>
        /// Func accepts at most sixteen inputs, so the eight arguments plus the progress delegate
        /// fit in one Func.
        /// </summary>
        private Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ParameterType7, ParameterType8, ProgressDelegate, ReturnType> methodToCall;

        private SuccessDelegateWithParameters<ReturnType> successCallbackWithParameters;
        private SuccessDelegate<ReturnType> successCallback;

        public NGQueuedTaskWithProgress(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ParameterType7, ParameterType8, ProgressDelegate, ReturnType> methodToCall, ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, ParameterType5 parameter5, ParameterType6 parameter6, ParameterType7 parameter7, ParameterType8 parameter8, SuccessDelegateWithParameters<ReturnType> success, ErrorDelegateWithParameters error, CancelledDelegateWithParameters cancelled, ProgressDelegateWithParameters progress, object callParameter) : base(error, progress, cancelled, callParameter)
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

        public NGQueuedTaskWithProgress(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ParameterType7, ParameterType8, ProgressDelegate, ReturnType> methodToCall, ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, ParameterType5 parameter5, ParameterType6 parameter6, ParameterType7 parameter7, ParameterType8 parameter8, SuccessDelegate<ReturnType> success, ErrorDelegate error, CancelledDelegate cancelled, ProgressDelegate progress) : base(error, progress, cancelled)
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

        public override void Callback()
        {
            try
            {
                // The stored arguments are passed exactly as given to the constructor; nothing
                // here checks them for null.
                var result = methodToCall(parameter1, parameter2, parameter3, parameter4, parameter5, parameter6, parameter7, parameter8, HandleProgress);
                // The lambda captures result and reads isCancelled when it runs, after the method
                // has returned and all progress reports have finished.
                Task.Factory.StartNew(() => { if (!isCancelled) { if (successCallbackWithParameters != null) successCallbackWithParameters(result, callParameter); if (successCallback != null) successCallback(result); } else { if (cancelledCallBackWithParameters != null) cancelledCallBackWithParameters(callParameter); if (cancelledCallBack != null) cancelledCallBack(); } }, CancellationToken.None, TaskCreationOptions.None, uiScheduler);
            }
            catch (Exception ex)
            {
                // Method failures, including a rethrown progress callback exception, go to the
                // base handler and are not passed on to the caller of Callback.
                HandleException(ex);
            }
        }
    }
}
