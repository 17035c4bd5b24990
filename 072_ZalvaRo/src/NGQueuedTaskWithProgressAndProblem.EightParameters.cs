/*
 * Queued task that calls a method with eight stored arguments plus progress and problem hooks,
 * then reports the result through a task posted to the scheduler held by the base class. One
 * constructor takes plain delegates; the other takes delegates that also receive a caller-supplied
 * callParameter. Callback runs the method synchronously on whatever thread invokes it, then posts
 * either the success or the cancelled notification. Exceptions from the method go to
 * HandleException instead of reaching any notification.
 */
namespace ZalvaRo
{
    public class NGQueuedTaskWithProgressAndProblem<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ParameterType7, ParameterType8, ReturnType> : NGQueuedTaskWithProgressAndProblem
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
        /// Receives the eight stored arguments together with HandleProgress and HandleProblem, so
        /// the method reports progress and problems through this task rather than through the
        /// caller's delegates directly.
        /// </summary>
        private System.Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ParameterType7, ParameterType8, NGQueuedTaskWithProgress.ProgressDelegate, NGQueuedTaskWithProgressAndProblem.ProblemDelegate, ReturnType> methodToCall;
        /// <summary>
        /// Which of the two success fields is set depends on the constructor used, so Callback
        /// tests each one for null.
        /// </summary>
        private NGQueuedTask.SuccessDelegateWithParameters<ReturnType> successCallbackWithParameters;
        private NGQueuedTask.SuccessDelegate<ReturnType> successCallback;

        /// <summary>
        /// callParameter is passed to the base and later handed back to the success and cancelled
        /// callbacks along with the result.
        /// </summary>
        public NGQueuedTaskWithProgressAndProblem(System.Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ParameterType7, ParameterType8, NGQueuedTaskWithProgress.ProgressDelegate, NGQueuedTaskWithProgressAndProblem.ProblemDelegate, ReturnType> methodToCall, ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, ParameterType5 parameter5, ParameterType6 parameter6, ParameterType7 parameter7, ParameterType8 parameter8, NGQueuedTask.SuccessDelegateWithParameters<ReturnType> success, NGQueuedTask.ErrorDelegateWithParameters error, NGQueuedTaskWithProgress.CancelledDelegateWithParameters cancelled, NGQueuedTaskWithProgress.ProgressDelegateWithParameters progress, NGQueuedTaskWithProgressAndProblem.ProblemDelegateWithParameters problem, object callParameter)
            : base(error, progress, problem, cancelled, callParameter)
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

        /// <summary>
        /// Plain-delegate form; successCallbackWithParameters stays null here.
        /// </summary>
        public NGQueuedTaskWithProgressAndProblem(System.Func<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6, ParameterType7, ParameterType8, NGQueuedTaskWithProgress.ProgressDelegate, NGQueuedTaskWithProgressAndProblem.ProblemDelegate, ReturnType> methodToCall, ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, ParameterType5 parameter5, ParameterType6 parameter6, ParameterType7 parameter7, ParameterType8 parameter8, NGQueuedTask.SuccessDelegate<ReturnType> success, NGQueuedTask.ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled, NGQueuedTaskWithProgress.ProgressDelegate progress, NGQueuedTaskWithProgressAndProblem.ProblemDelegate problem)
            : base(error, progress, problem, cancelled)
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
                // Runs on the thread executing Callback; anything it throws skips the
                // notifications below and reaches the catch.
                ReturnType result = methodToCall(parameter1, parameter2, parameter3, parameter4, parameter5, parameter6, parameter7, parameter8, this.HandleProgress, this.HandleProblem);

                // The notification is posted to uiScheduler so the handlers run there, and
                // Callback returns without waiting for them.
                System.Threading.Tasks.Task.Factory.StartNew(
                    () =>
                    {
                        // The cancelled flag is read only after the method returns; when set, the
                        // cancel callbacks run and the result is discarded.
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
                            if (successCallbackWithParameters != null)
                            {
                                successCallbackWithParameters(result, callParameter);
                            }

                            if (successCallback != null)
                            {
                                successCallback(result);
                            }
                        }
                    }
                    ,
                    System.Threading.CancellationToken.None,
                    System.Threading.Tasks.TaskCreationOptions.None,
                    uiScheduler
                    );


            }
            catch (System.Exception ex)
            {
                // Only exceptions from the method call land here; an exception thrown by a success
                // or cancel handler happens inside the posted task instead.
                this.HandleException(ex);
            }
        }
    }
}
