/*
 * Runs a caller-supplied worker function with one to seven typed arguments as a queued task, and
 * hands it two callbacks it can call while running: one reports progress, the other raises a
 * problem, and either may ask for cancellation. The abstract base class holds the listener
 * delegates and runs each report on uiScheduler. It blocks the worker until the listeners have
 * answered, then copies the cancel flag (and, for problems, the info object) back into the
 * worker's ref arguments. Each generic subclass stores its arguments and worker, calls the worker
 * synchronously in Callback, and then queues either the cancelled or the success listeners on
 * uiScheduler, chosen by the last answer recorded in isCancelled. Every class accepts either a
 * plain set of listeners or a set that also receives callParameter, and a given instance assigns
 * only the set its constructor takes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZalvaRo
    {
    /// <summary>
    /// Base for the arity-specific tasks below, which pass HandleProgress and HandleProblem to
    /// their worker and read isCancelled once the worker has returned.
    /// </summary>
    public abstract class NGQueuedTaskWithProgressAndProblem : NGQueuedTask
        {
        /// <summary>
        /// Both arguments are ref, so a problem listener can replace additionalInfo and set cancel,
        /// and HandleProblem copies both back to the worker that raised the problem.
        /// </summary>
        public delegate void ProblemDelegate(ref object additionalInfo, ref bool cancel);
        /// <summary>
        /// Same contract as ProblemDelegate, except that the listener also receives the
        /// callParameter the task was built with.
        /// </summary>
        public delegate void ProblemDelegateWithParameters(ref object additionalInfo, ref bool cancel, object callParameter);

        /// <summary>
        /// Progress and cancelled listeners reuse the delegate types declared on
        /// NGQueuedTaskWithProgress, so the same listener methods can be passed to tasks of either
        /// kind.
        /// </summary>
        protected NGQueuedTaskWithProgress.ProgressDelegate progressCallBack;
        protected NGQueuedTaskWithProgress.ProgressDelegateWithParameters progressCallBackWithParameters;

        /// <summary>
        /// Problem listeners; HandleProblem calls the plain one first and then the parameterised
        /// one, skipping whichever is null.
        /// </summary>
        protected ProblemDelegate problemCallBack;
        protected ProblemDelegateWithParameters problemCallBackWithParameters;

        /// <summary>
        /// Read only by the derived Callback methods, after the worker has returned with
        /// isCancelled set.
        /// </summary>
        protected NGQueuedTaskWithProgress.CancelledDelegate cancelledCallBack;
        protected NGQueuedTaskWithProgress.CancelledDelegateWithParameters cancelledCallBackWithParameters;

        /// <summary>
        /// Last cancel answer from HandleProgress or HandleProblem. Each call overwrites it, so if
        /// a later report's listeners leave cancel false, an earlier true is cleared. It starts
        /// false, so a worker that never reports ends on the success path.
        /// </summary>
        protected bool isCancelled = false;

         /// <summary>
         /// Plain-listener constructor: the parameterised listener fields stay unassigned, and the
         /// error delegate goes to NGQueuedTask.
         /// </summary>
         public NGQueuedTaskWithProgressAndProblem(ErrorDelegate error, NGQueuedTaskWithProgress.ProgressDelegate progress,
                                            ProblemDelegate problem, NGQueuedTaskWithProgress.CancelledDelegate cancelled)
                                            : base(error)
            {
            progressCallBack = progress;
            problemCallBack = problem;
            cancelledCallBack = cancelled;
            }


         /// <summary>
         /// Parameterised-listener constructor; callParameter goes to the base, which keeps it for
         /// every parameterised listener called later.
         /// </summary>
         public NGQueuedTaskWithProgressAndProblem(ErrorDelegateWithParameters error, NGQueuedTaskWithProgress.ProgressDelegateWithParameters progress,
                                            ProblemDelegateWithParameters problem, NGQueuedTaskWithProgress.CancelledDelegateWithParameters cancelled, 
                                                object callParameter)
                                            : base(error, callParameter)
            {
            progressCallBackWithParameters = progress;
            problemCallBackWithParameters = problem;
            cancelledCallBackWithParameters = cancelled;
            }


        /// <summary>
        /// Matches NGQueuedTaskWithProgress.ProgressDelegate, so Callback passes this method to the
        /// worker in place of the listeners themselves. The worker's thread blocks here while the
        /// listeners run on uiScheduler, and the ref cancel then carries their answer back.
        /// </summary>
        protected void HandleProgress(int progress, object additionalInfo, ref bool cancel)
            {
            // A lambda cannot capture a ref parameter, so the flag is copied into a local that the
            // task body can pass by ref. It is copied back after the wait.
            bool newCancel = cancel;
            Task task = new Task(() => {
                // Both listeners share newCancel, so the parameterised one sees what the plain one
                // set. For example, if the plain listener sets true and the parameterised one
                // leaves it, the worker receives true.
                if (progressCallBack != null)
                    {
                    progressCallBack(progress, additionalInfo, ref newCancel);
                    }

                if (progressCallBackWithParameters != null)
                    {
                    progressCallBackWithParameters(progress, additionalInfo, ref newCancel, callParameter);
                    }

            });

            // Starting on uiScheduler and then waiting makes the listeners run on that scheduler
            // while the call stays synchronous for the worker. If a listener throws, WaitAll
            // rethrows it as an AggregateException inside the worker. Unless the worker catches
            // it, the exception reaches HandleException in Callback.
            task.Start(uiScheduler);
            Task.WaitAll(task);
            // Written back only after the wait, once the task has finished updating newCancel;
            // isCancelled keeps the same answer for the completion step.
            cancel = newCancel;
            isCancelled = newCancel;
            }

        /// <summary>
        /// Matches ProblemDelegate and works like HandleProgress, except that both additionalInfo
        /// and cancel travel to the listeners and back. A listener can therefore give the worker a
        /// replacement object as well as a cancel request.
        /// </summary>
        protected void HandleProblem(ref object additionalInfo, ref bool cancel)
            {
            // Local copies, as in HandleProgress, because the lambda cannot capture the ref
            // parameters.
            bool newCancel = cancel;
            object newAdditionalInfo = additionalInfo;
            Task task = new Task(() => {
                // The listeners chain through the same locals, so the parameterised listener
                // receives the info object the plain one may already have replaced.
                if (problemCallBack != null)
                    {
                    problemCallBack(ref newAdditionalInfo, ref newCancel);
                    }

                if (problemCallBackWithParameters != null)
                    {
                    problemCallBackWithParameters(ref newAdditionalInfo, ref newCancel, callParameter);
                    }

            });

            // Blocks the worker until the problem listeners have answered on uiScheduler.
            task.Start(uiScheduler);
            Task.WaitAll(task);

            // Both values are written back so that the worker sees them when this call returns;
            // isCancelled records the answer for the completion step in Callback.
            cancel = newCancel;
            additionalInfo = newAdditionalInfo;
            isCancelled = newCancel;
            }


        }


    /// <summary>
    /// Task whose worker takes one argument plus the progress and problem callbacks and returns a
    /// ReturnType; the classes below repeat this pattern for two to seven arguments.
    /// </summary>
    public class NGQueuedTaskWithProgressAndProblem<ParameterType1, ReturnType> : NGQueuedTaskWithProgressAndProblem
        {
        /// <summary>
        /// Captured at construction and passed unchanged to the worker when Callback runs.
        /// </summary>
        private ParameterType1 parameter1;
        /// <summary>
        /// Worker function. Its last two parameters receive the HandleProgress and HandleProblem
        /// wrappers rather than the listeners, so every report goes through the base class's
        /// scheduling and cancel bookkeeping.
        /// </summary>
        private Func<ParameterType1, NGQueuedTaskWithProgress.ProgressDelegate,
                        ProblemDelegate, ReturnType> methodToCall;

        /// <summary>
        /// Each constructor assigns only the success field that matches its listener style; the
        /// other stays null and Callback skips it.
        /// </summary>
        private SuccessDelegateWithParameters<ReturnType> successCallbackWithParameters;
        private SuccessDelegate<ReturnType> successCallback;

        /// <summary>
        /// Parameterised form: the success, error, cancelled, progress and problem listeners all
        /// receive the same callParameter.
        /// </summary>
        public NGQueuedTaskWithProgressAndProblem(Func<ParameterType1, NGQueuedTaskWithProgress.ProgressDelegate,
                                        ProblemDelegate, ReturnType> methodToCall, ParameterType1 parameter1, SuccessDelegateWithParameters<ReturnType> success,
                                                     ErrorDelegateWithParameters error, NGQueuedTaskWithProgress.CancelledDelegateWithParameters cancelled,
                                                           NGQueuedTaskWithProgress.ProgressDelegateWithParameters progress,
                                                            ProblemDelegateWithParameters problem, object callParameter) : base(error, progress, problem, cancelled, callParameter)
            {
            this.parameter1 = parameter1;
            this.methodToCall = methodToCall;
            this.successCallbackWithParameters = success;
            }

        /// <summary>
        /// Plain form: no callParameter is supplied, and only the plain listener fields are
        /// assigned.
        /// </summary>
        public NGQueuedTaskWithProgressAndProblem(Func<ParameterType1, NGQueuedTaskWithProgress.ProgressDelegate,
                                        ProblemDelegate, ReturnType> methodToCall, ParameterType1 parameter1, SuccessDelegate<ReturnType> success,
                                                     ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled,
                                                           NGQueuedTaskWithProgress.ProgressDelegate progress,
                                                            ProblemDelegate problem) : base(error, progress, problem, cancelled)
            {
            this.parameter1 = parameter1;
            this.methodToCall = methodToCall;
            this.successCallback = success;
            }

        /// <summary>
        /// Runs the worker to completion on the thread that calls this method, then queues the
        /// outcome listeners on uiScheduler and returns without waiting for them.
        /// </summary>
        public override void Callback()
            {
            try
                {
                // The method groups are wrapped in the delegate types that the worker's signature
                // expects; any report made during this call blocks here until its listeners
                // answer.
                ReturnType result = methodToCall(parameter1, new NGQueuedTaskWithProgress.ProgressDelegate(HandleProgress), new ProblemDelegate(HandleProblem));
                // The returned task is not waited on, so Callback can return before the outcome
                // listeners run. An exception thrown inside them stays in that task and does not
                // reach the catch below.
                Task task = Task.Factory.StartNew(() => {

                    // Holds the answer from the worker's last progress or problem report. For a
                    // worker that made no report it is still false, and the success listeners get
                    // the result.
                    if (isCancelled)
                        {
                        // Outcome listeners run parameterised first and then plain, the reverse of
                        // the progress and problem order; since a constructor sets only one of
                        // each pair, usually just one runs.
                        if (cancelledCallBackWithParameters != null)
                            {
                            cancelledCallBackWithParameters(callParameter);
                            }

                        if (cancelledCallBack != null)
                            {
                            cancelledCallBack();
                            }
                        }
                    else
                        {
                        // On the success path, result, captured by the lambda, goes to whichever
                        // success listener was set.
                        if (successCallbackWithParameters != null)
                            {
                            successCallbackWithParameters(result, callParameter);
                            }

                        if (successCallback != null)
                            {
                            successCallback(result);
                            }
                        }

                }, CancellationToken.None, TaskCreationOptions.None, uiScheduler);
                }
            catch (Exception ex)
                {
                // Reached when the worker throws, including an AggregateException passed up from a
                // listener through HandleProgress or HandleProblem. In that case no outcome
                // listener is queued, because StartNew is never reached.
                HandleException(ex);
                }
            }
        }

    /// <summary>
    /// Two-argument variant; it differs from the one-argument class only in the stored arguments
    /// and the worker's arity.
    /// </summary>
    public class NGQueuedTaskWithProgressAndProblem<ParameterType1, ParameterType2, ReturnType> : NGQueuedTaskWithProgressAndProblem
        {
        /// <summary>
        /// Both arguments are stored at construction and passed to the worker in declaration order.
        /// </summary>
        private ParameterType1 parameter1;
        private ParameterType2 parameter2;
        /// <summary>
        /// The progress and problem parameters follow the two data arguments, matching the order
        /// used in Callback.
        /// </summary>
        private Func<ParameterType1, ParameterType2, NGQueuedTaskWithProgress.ProgressDelegate,
                        ProblemDelegate, ReturnType> methodToCall;

        /// <summary>
        /// Only the constructor that fits the listener style assigns one of these; the other stays
        /// null.
        /// </summary>
        private SuccessDelegateWithParameters<ReturnType> successCallbackWithParameters;
        private SuccessDelegate<ReturnType> successCallback;

        /// <summary>
        /// Parameterised form; callParameter goes to the base and later to every listener that
        /// takes it.
        /// </summary>
        public NGQueuedTaskWithProgressAndProblem(Func<ParameterType1, ParameterType2, NGQueuedTaskWithProgress.ProgressDelegate,
                                        ProblemDelegate, ReturnType> methodToCall, ParameterType1 parameter1,
                                    ParameterType2 parameter2, SuccessDelegateWithParameters<ReturnType> success,
                                                     ErrorDelegateWithParameters error, NGQueuedTaskWithProgress.CancelledDelegateWithParameters cancelled,
                                                           NGQueuedTaskWithProgress.ProgressDelegateWithParameters progress,
                                                            ProblemDelegateWithParameters problem, object callParameter) : base(error, progress, problem, cancelled, callParameter)
            {
            this.parameter1 = parameter1;
            this.parameter2 = parameter2;
            this.methodToCall = methodToCall;
            this.successCallbackWithParameters = success;
            }

        /// <summary>
        /// Plain form; it leaves successCallbackWithParameters and the base's parameterised fields
        /// unassigned.
        /// </summary>
        public NGQueuedTaskWithProgressAndProblem(Func<ParameterType1, ParameterType2, NGQueuedTaskWithProgress.ProgressDelegate,
                                        ProblemDelegate, ReturnType> methodToCall, ParameterType1 parameter1,
                                    ParameterType2 parameter2, SuccessDelegate<ReturnType> success,
                                                     ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled,
                                                           NGQueuedTaskWithProgress.ProgressDelegate progress,
                                                            ProblemDelegate problem) : base(error, progress, problem, cancelled)
            {
            this.parameter1 = parameter1;
            this.parameter2 = parameter2;
            this.methodToCall = methodToCall;
            this.successCallback = success;
            }

        /// <summary>
        /// Same flow as the one-argument Callback: run the worker synchronously, then queue the
        /// outcome listeners on uiScheduler.
        /// </summary>
        public override void Callback()
            {
            try
                {
                // Any progress or problem report the worker makes here waits for its listeners
                // before the worker continues.
                ReturnType result = methodToCall(parameter1, parameter2, new NGQueuedTaskWithProgress.ProgressDelegate(HandleProgress), new ProblemDelegate(HandleProblem));

                // Not waited on; the listeners run later on uiScheduler with the captured result.
                Task task = Task.Factory.StartNew(() => {

                    // Decided by the last cancel answer a report returned, not by whether the
                    // worker finished early.
                    if (isCancelled)
                        {
                        if (cancelledCallBackWithParameters != null)
                            {
                            cancelledCallBackWithParameters(callParameter);
                            }

                        if (cancelledCallBack != null)
                            {
                            cancelledCallBack();
                            }
                        }
                    else
                        {
                        // Success listeners run parameterised first, then plain, and each is
                        // skipped when null.
                        if (successCallbackWithParameters != null)
                            {
                            successCallbackWithParameters(result, callParameter);
                            }

                        if (successCallback != null)
                            {
                            successCallback(result);
                            }
                        }

                }, CancellationToken.None, TaskCreationOptions.None, uiScheduler);
                }
            catch (Exception ex)
                {
                // Catches worker failures only; outcome listeners are not queued when this branch
                // runs.
                HandleException(ex);
                }
            }

        }

    /// <summary>
    /// Three-argument variant of the same task; behaviour matches the one-argument class.
    /// </summary>
    public class NGQueuedTaskWithProgressAndProblem<ParameterType1, ParameterType2, ParameterType3, ReturnType> : NGQueuedTaskWithProgressAndProblem
        {
        /// <summary>
        /// The three arguments are passed unchanged, in this order, ahead of the two callbacks.
        /// </summary>
        private ParameterType1 parameter1;
        private ParameterType2 parameter2;
        private ParameterType3 parameter3;

        /// <summary>
        /// The worker must accept the three arguments and then the progress and problem callbacks,
        /// in that order.
        /// </summary>
        private Func<ParameterType1, ParameterType2, ParameterType3, NGQueuedTaskWithProgress.ProgressDelegate,
                        ProblemDelegate, ReturnType> methodToCall;

        /// <summary>
        /// At most one of these two is assigned, depending on the constructor used.
        /// </summary>
        private SuccessDelegateWithParameters<ReturnType> successCallbackWithParameters;
        private SuccessDelegate<ReturnType> successCallback;

        /// <summary>
        /// Parameterised form: success and the base listeners all receive callParameter.
        /// </summary>
        public NGQueuedTaskWithProgressAndProblem(Func<ParameterType1, ParameterType2, ParameterType3, NGQueuedTaskWithProgress.ProgressDelegate,
                                            ProblemDelegate, ReturnType> methodToCall, ParameterType1 parameter1,
                                    ParameterType2 parameter2, ParameterType3 parameter3, SuccessDelegateWithParameters<ReturnType> success,
                                                     ErrorDelegateWithParameters error, NGQueuedTaskWithProgress.CancelledDelegateWithParameters cancelled,
                                                           NGQueuedTaskWithProgress.ProgressDelegateWithParameters progress,
                                                            ProblemDelegateWithParameters problem, object callParameter)
                                                                : base(error, progress, problem, cancelled, callParameter)
            {
            this.parameter1 = parameter1;
            this.parameter2 = parameter2;
            this.parameter3 = parameter3;
            this.methodToCall = methodToCall;
            this.successCallbackWithParameters = success;
            }

        /// <summary>
        /// Plain form: listeners are called without callParameter.
        /// </summary>
        public NGQueuedTaskWithProgressAndProblem(Func<ParameterType1, ParameterType2, ParameterType3, NGQueuedTaskWithProgress.ProgressDelegate,
                                        ProblemDelegate, ReturnType> methodToCall, ParameterType1 parameter1,
                                    ParameterType2 parameter2, ParameterType3 parameter3, SuccessDelegate<ReturnType> success,
                                                     ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled,
                                                           NGQueuedTaskWithProgress.ProgressDelegate progress,
                                                            ProblemDelegate problem) : base(error, progress, problem, cancelled)
            {
            this.parameter1 = parameter1;
            this.parameter2 = parameter2;
            this.parameter3 = parameter3;
            this.methodToCall = methodToCall;
            this.successCallback = success;
            }

        /// <summary>
        /// Calls the worker and then queues either the cancelled or the success listeners on
        /// uiScheduler, without waiting.
        /// </summary>
        public override void Callback()
            {
            try
                {
                // The worker runs on the current thread, and each report it makes blocks it until
                // the listeners on uiScheduler have answered.
                ReturnType result = methodToCall(parameter1, parameter2, parameter3, new NGQueuedTaskWithProgress.ProgressDelegate(HandleProgress), new ProblemDelegate(HandleProblem));

                // Runs outcome listeners on uiScheduler; Callback returns without waiting, so
                // their exceptions do not reach the catch below.
                Task task = Task.Factory.StartNew(() => {

                    // If the worker ignored a cancel answer and still returned normally, its
                    // result is discarded here and the cancelled listeners run instead.
                    if (isCancelled)
                        {
                        if (cancelledCallBackWithParameters != null)
                            {
                            cancelledCallBackWithParameters(callParameter);
                            }

                        if (cancelledCallBack != null)
                            {
                            cancelledCallBack();
                            }
                        }
                    else
                        {
                        // Only reached when the last report left cancel false, or when no report
                        // was made.
                        if (successCallbackWithParameters != null)
                            {
                            successCallbackWithParameters(result, callParameter);
                            }

                        if (successCallback != null)
                            {
                            successCallback(result);
                            }
                        }

                }, CancellationToken.None, TaskCreationOptions.None, uiScheduler);
                }
            catch (Exception ex)
                {
                // Exceptions from the worker, or from a listener it called, are routed to the
                // base's handler, and no outcome listener is queued.
                HandleException(ex);
                }
            }

        }

    /// <summary>
    /// Four-argument variant; apart from arity it matches the one-argument class.
    /// </summary>
    public class NGQueuedTaskWithProgressAndProblem<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ReturnType> : NGQueuedTaskWithProgressAndProblem
        {
        /// <summary>
        /// Captured at construction; the worker receives these four as its leading arguments.
        /// </summary>
        private ParameterType1 parameter1;
        private ParameterType2 parameter2;
        private ParameterType3 parameter3;
        private ParameterType4 parameter4;
        /// <summary>
        /// Worker signature: four data arguments, then the progress and problem callbacks,
        /// returning ReturnType.
        /// </summary>
        private Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, NGQueuedTaskWithProgress.ProgressDelegate,
                        ProblemDelegate, ReturnType> methodToCall;

        /// <summary>
        /// The two success fields are alternatives; each constructor assigns only one.
        /// </summary>
        private SuccessDelegateWithParameters<ReturnType> successCallbackWithParameters;
        private SuccessDelegate<ReturnType> successCallback;

        /// <summary>
        /// Parameterised form, for listeners that take callParameter.
        /// </summary>
        public NGQueuedTaskWithProgressAndProblem(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, NGQueuedTaskWithProgress.ProgressDelegate,
                                            ProblemDelegate, ReturnType> methodToCall, ParameterType1 parameter1,
                                    ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, SuccessDelegateWithParameters<ReturnType> success,
                                                     ErrorDelegateWithParameters error, NGQueuedTaskWithProgress.CancelledDelegateWithParameters cancelled,
                                                           NGQueuedTaskWithProgress.ProgressDelegateWithParameters progress,
                                                            ProblemDelegateWithParameters problem, object callParameter)
                                                                : base(error, progress, problem, cancelled, callParameter)
            {
            this.parameter1 = parameter1;
            this.parameter2 = parameter2;
            this.parameter3 = parameter3;
            this.parameter4 = parameter4;

            this.methodToCall = methodToCall;
            this.successCallbackWithParameters = success;
            }

        /// <summary>
        /// Plain form; callParameter is not taken, and the parameterised fields stay unassigned.
        /// </summary>
        public NGQueuedTaskWithProgressAndProblem(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, NGQueuedTaskWithProgress.ProgressDelegate,
                                        ProblemDelegate, ReturnType> methodToCall, ParameterType1 parameter1,
                                    ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, SuccessDelegate<ReturnType> success,
                                                     ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled,
                                                           NGQueuedTaskWithProgress.ProgressDelegate progress,
                                                            ProblemDelegate problem) : base(error, progress, problem, cancelled)
            {
            this.parameter1 = parameter1;
            this.parameter2 = parameter2;
            this.parameter3 = parameter3;
            this.parameter4 = parameter4;
            this.methodToCall = methodToCall;
            this.successCallback = success;
            }

        /// <summary>
        /// Runs the four-argument worker and then queues the outcome listeners.
        /// </summary>
        public override void Callback()
            {
            try
                {
                // HandleProgress and HandleProblem stand in for the listeners, so cancel answers
                // are recorded in isCancelled as a side effect.
                ReturnType result = methodToCall(parameter1, parameter2, parameter3, parameter4,
                                                    new NGQueuedTaskWithProgress.ProgressDelegate(HandleProgress), new ProblemDelegate(HandleProblem));

                // Queued on uiScheduler and not waited on.
                Task task = Task.Factory.StartNew(() => {

                    // Cancelled listeners take no result; on this path the worker's return value
                    // is not handed to any listener.
                    if (isCancelled)
                        {
                        if (cancelledCallBackWithParameters != null)
                            {
                            cancelledCallBackWithParameters(callParameter);
                            }

                        if (cancelledCallBack != null)
                            {
                            cancelledCallBack();
                            }
                        }
                    else
                        {
                        // Success path: result goes to the parameterised listener first, then to
                        // the plain one.
                        if (successCallbackWithParameters != null)
                            {
                            successCallbackWithParameters(result, callParameter);
                            }

                        if (successCallback != null)
                            {
                            successCallback(result);
                            }
                        }

                }, CancellationToken.None, TaskCreationOptions.None, uiScheduler);
                }
            catch (Exception ex)
                {
                // Worker failures end here, and neither success nor cancelled listeners run.
                HandleException(ex);
                }
            }

        }

    /// <summary>
    /// Five-argument variant; the flow is the same as in the classes above.
    /// </summary>
    public class NGQueuedTaskWithProgressAndProblem<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ReturnType> : NGQueuedTaskWithProgressAndProblem
        {
        /// <summary>
        /// The five arguments are passed to the worker in this order, ahead of the callbacks.
        /// </summary>
        private ParameterType1 parameter1;
        private ParameterType2 parameter2;
        private ParameterType3 parameter3;
        private ParameterType4 parameter4;
        private ParameterType5 parameter5;
        /// <summary>
        /// The worker takes five data arguments, then the progress and problem callbacks.
        /// </summary>
        private Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, NGQueuedTaskWithProgress.ProgressDelegate,
                        ProblemDelegate, ReturnType> methodToCall;

        /// <summary>
        /// One of these is set by the constructor in use; the other stays null.
        /// </summary>
        private SuccessDelegateWithParameters<ReturnType> successCallbackWithParameters;
        private SuccessDelegate<ReturnType> successCallback;

        /// <summary>
        /// Parameterised form, carrying callParameter to every listener that accepts it.
        /// </summary>
        public NGQueuedTaskWithProgressAndProblem(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, NGQueuedTaskWithProgress.ProgressDelegate,
                                            ProblemDelegate, ReturnType> methodToCall, ParameterType1 parameter1,
                                    ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, ParameterType5 parameter5, SuccessDelegateWithParameters<ReturnType> success,
                                                     ErrorDelegateWithParameters error, NGQueuedTaskWithProgress.CancelledDelegateWithParameters cancelled,
                                                           NGQueuedTaskWithProgress.ProgressDelegateWithParameters progress,
                                                            ProblemDelegateWithParameters problem, object callParameter)
                                                                : base(error, progress, problem, cancelled, callParameter)
            {
            this.parameter1 = parameter1;
            this.parameter2 = parameter2;
            this.parameter3 = parameter3;
            this.parameter4 = parameter4;
            this.parameter5 = parameter5;
            this.methodToCall = methodToCall;
            this.successCallbackWithParameters = success;
            }

        /// <summary>
        /// Plain form, for listeners without callParameter.
        /// </summary>
        public NGQueuedTaskWithProgressAndProblem(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, NGQueuedTaskWithProgress.ProgressDelegate,
                                        ProblemDelegate, ReturnType> methodToCall, ParameterType1 parameter1,
                                    ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, ParameterType5 parameter5, SuccessDelegate<ReturnType> success,
                                                     ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled,
                                                           NGQueuedTaskWithProgress.ProgressDelegate progress,
                                                            ProblemDelegate problem) : base(error, progress, problem, cancelled)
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
        /// Calls the worker synchronously, then queues the outcome on uiScheduler and returns.
        /// </summary>
        public override void Callback()
            {
            try
                {
                // While this call runs, reports from the worker block it until the listeners have
                // set their answer.
                ReturnType result = methodToCall(parameter1, parameter2, parameter3, parameter4, parameter5,
                                                        new NGQueuedTaskWithProgress.ProgressDelegate(HandleProgress), new ProblemDelegate(HandleProblem));

                // Queued on uiScheduler and not waited on, so the method can return first.
                Task task = Task.Factory.StartNew(() => {

                    // The choice between the branches rests only on isCancelled, as the last
                    // report left it.
                    if (isCancelled)
                        {
                        if (cancelledCallBackWithParameters != null)
                            {
                            cancelledCallBackWithParameters(callParameter);
                            }

                        if (cancelledCallBack != null)
                            {
                            cancelledCallBack();
                            }
                        }
                    else
                        {
                        // Each success listener is called only when it is non-null; with both null
                        // the result is dropped.
                        if (successCallbackWithParameters != null)
                            {
                            successCallbackWithParameters(result, callParameter);
                            }

                        if (successCallback != null)
                            {
                            successCallback(result);
                            }
                        }

                }, CancellationToken.None, TaskCreationOptions.None, uiScheduler);
                }
            catch (Exception ex)
                {
                // Catches worker exceptions only; the queued listener task has its own exception
                // handling.
                HandleException(ex);
                }
            }

        }

    /// <summary>
    /// Six-argument variant; same structure and flow as the one-argument class.
    /// </summary>
    public class NGQueuedTaskWithProgressAndProblem<ParameterType1, ParameterType2, ParameterType3,
                                                        ParameterType4, ParameterType5, ParameterType6, ReturnType> : NGQueuedTaskWithProgressAndProblem
        {
        /// <summary>
        /// Six arguments stored at construction and passed in this order when Callback runs.
        /// </summary>
        private ParameterType1 parameter1;
        private ParameterType2 parameter2;
        private ParameterType3 parameter3;
        private ParameterType4 parameter4;
        private ParameterType5 parameter5;
        private ParameterType6 parameter6;

        /// <summary>
        /// Six data arguments, then the progress and problem callbacks, returning ReturnType.
        /// </summary>
        private Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, 
            ParameterType5, ParameterType6, NGQueuedTaskWithProgress.ProgressDelegate,
                        ProblemDelegate, ReturnType> methodToCall;

        /// <summary>
        /// Alternatives; the constructor used determines which one is assigned.
        /// </summary>
        private SuccessDelegateWithParameters<ReturnType> successCallbackWithParameters;
        private SuccessDelegate<ReturnType> successCallback;

        /// <summary>
        /// Parameterised form; callParameter goes to the base together with the other listeners.
        /// </summary>
        public NGQueuedTaskWithProgressAndProblem(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4,
                                                        ParameterType5, ParameterType6, NGQueuedTaskWithProgress.ProgressDelegate,
                                            ProblemDelegate, ReturnType> methodToCall, ParameterType1 parameter1,
                                    ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, 
                                    ParameterType5 parameter5, ParameterType6 parameter6, 
                                    SuccessDelegateWithParameters<ReturnType> success,
                                                     ErrorDelegateWithParameters error, NGQueuedTaskWithProgress.CancelledDelegateWithParameters cancelled,
                                                           NGQueuedTaskWithProgress.ProgressDelegateWithParameters progress,
                                                            ProblemDelegateWithParameters problem, object callParameter)
                                                                : base(error, progress, problem, cancelled, callParameter)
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

        /// <summary>
        /// Plain form; no callParameter, and only the plain listeners are stored.
        /// </summary>
        public NGQueuedTaskWithProgressAndProblem(Func<ParameterType1, ParameterType2, ParameterType3, 
                                        ParameterType4, ParameterType5, ParameterType6, NGQueuedTaskWithProgress.ProgressDelegate,
                                        ProblemDelegate, ReturnType> methodToCall, ParameterType1 parameter1,
                                    ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, 
                                    ParameterType5 parameter5, ParameterType6 parameter6,
                                    SuccessDelegate<ReturnType> success,
                                                     ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled,
                                                           NGQueuedTaskWithProgress.ProgressDelegate progress,
                                                            ProblemDelegate problem) : base(error, progress, problem, cancelled)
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
        /// Runs the six-argument worker, then queues the outcome listeners on uiScheduler.
        /// </summary>
        public override void Callback()
            {
            try
                {
                // Cancel answers from reports made during this call accumulate in isCancelled,
                // with the last one kept.
                ReturnType result = methodToCall(parameter1, parameter2, parameter3, parameter4, parameter5, parameter6,
                                                        new NGQueuedTaskWithProgress.ProgressDelegate(HandleProgress), new ProblemDelegate(HandleProblem));
                // Not waited on; the outcome listeners run later on uiScheduler.
                Task task = Task.Factory.StartNew(() => {

                    // If the last report answered cancel, the cancelled listeners run even though
                    // the worker returned a value.
                    if (isCancelled)
                        {
                        if (cancelledCallBackWithParameters != null)
                            {
                            cancelledCallBackWithParameters(callParameter);
                            }

                        if (cancelledCallBack != null)
                            {
                            cancelledCallBack();
                            }
                        }
                    else
                        {
                        // Parameterised success listener first, then the plain one, each only when
                        // set.
                        if (successCallbackWithParameters != null)
                            {
                            successCallbackWithParameters(result, callParameter);
                            }

                        if (successCallback != null)
                            {
                            successCallback(result);
                            }
                        }

                }, CancellationToken.None, TaskCreationOptions.None, uiScheduler);
                }
            catch (Exception ex)
                {
                // Worker or report-listener failures end here, and no outcome listener is queued.
                HandleException(ex);
                }
            }

        }

    /// <summary>
    /// Seven-argument variant, the largest arity provided here; the flow matches the smaller ones.
    /// </summary>
    public class NGQueuedTaskWithProgressAndProblem<ParameterType1, ParameterType2, ParameterType3,
                                                        ParameterType4, ParameterType5, ParameterType6, ParameterType7, ReturnType> : NGQueuedTaskWithProgressAndProblem
        {
        /// <summary>
        /// Seven arguments, passed in this order ahead of the callbacks.
        /// </summary>
        private ParameterType1 parameter1;
        private ParameterType2 parameter2;
        private ParameterType3 parameter3;
        private ParameterType4 parameter4;
        private ParameterType5 parameter5;
        private ParameterType6 parameter6;
        private ParameterType7 parameter7;

        /// <summary>
        /// Seven data arguments followed by the progress and problem callbacks.
        /// </summary>
        private Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4,
            ParameterType5, ParameterType6, ParameterType7, NGQueuedTaskWithProgress.ProgressDelegate,
                        ProblemDelegate, ReturnType> methodToCall;

        /// <summary>
        /// Only one of these is assigned, chosen by the constructor.
        /// </summary>
        private SuccessDelegateWithParameters<ReturnType> successCallbackWithParameters;
        private SuccessDelegate<ReturnType> successCallback;

        /// <summary>
        /// Parameterised form; callParameter goes to the base and is passed to every parameterised
        /// listener.
        /// </summary>
        public NGQueuedTaskWithProgressAndProblem(Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4,
                                                        ParameterType5, ParameterType6, ParameterType7, NGQueuedTaskWithProgress.ProgressDelegate,
                                            ProblemDelegate, ReturnType> methodToCall, ParameterType1 parameter1,
                                    ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4,
                                    ParameterType5 parameter5, ParameterType6 parameter6, ParameterType7 parameter7,
                                    SuccessDelegateWithParameters<ReturnType> success,
                                                     ErrorDelegateWithParameters error, NGQueuedTaskWithProgress.CancelledDelegateWithParameters cancelled,
                                                           NGQueuedTaskWithProgress.ProgressDelegateWithParameters progress,
                                                            ProblemDelegateWithParameters problem, object callParameter)
                                                                : base(error, progress, problem, cancelled, callParameter)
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

        /// <summary>
        /// Plain form, leaving the parameterised fields unassigned.
        /// </summary>
        public NGQueuedTaskWithProgressAndProblem(Func<ParameterType1, ParameterType2, ParameterType3,
                                        ParameterType4, ParameterType5, ParameterType6, ParameterType7, NGQueuedTaskWithProgress.ProgressDelegate,
                                        ProblemDelegate, ReturnType> methodToCall, ParameterType1 parameter1,
                                    ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4,
                                    ParameterType5 parameter5, ParameterType6 parameter6, ParameterType7 parameter7,
                                    SuccessDelegate<ReturnType> success,
                                                     ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled,
                                                           NGQueuedTaskWithProgress.ProgressDelegate progress,
                                                            ProblemDelegate problem) : base(error, progress, problem, cancelled)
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
        /// Same sequence as the other variants: run the worker, then queue either the cancelled or
        /// the success listeners without waiting.
        /// </summary>
        public override void Callback()
            {
            try
                {
                // Runs on the calling thread; reports block until their listeners on uiScheduler
                // have returned.
                ReturnType result = methodToCall(parameter1, parameter2, parameter3, parameter4, 
                                                        parameter5, parameter6, parameter7,
                                                        new NGQueuedTaskWithProgress.ProgressDelegate(HandleProgress), new ProblemDelegate(HandleProblem));
                // The outcome task runs on uiScheduler, and Callback does not wait for it.
                Task task = Task.Factory.StartNew(() => {

                    // The last cancel answer from a report decides which listeners run.
                    if (isCancelled)
                        {
                        if (cancelledCallBackWithParameters != null)
                            {
                            cancelledCallBackWithParameters(callParameter);
                            }

                        if (cancelledCallBack != null)
                            {
                            cancelledCallBack();
                            }
                        }
                    else
                        {
                        // Success listeners receive the captured result, parameterised first.
                        if (successCallbackWithParameters != null)
                            {
                            successCallbackWithParameters(result, callParameter);
                            }

                        if (successCallback != null)
                            {
                            successCallback(result);
                            }
                        }

                }, CancellationToken.None, TaskCreationOptions.None, uiScheduler);
                }
            catch (Exception ex)
                {
                // Exceptions from the worker, or from a listener it called, are passed to the
                // base's HandleException, and no outcome listener runs.
                HandleException(ex);
                }
            }

        }

    }
