/*
 * Seven queueable wrappers, covering zero to six arguments, that store an action and its arguments
 * and run it on the scheduler captured when the task was built. Each constructor calls
 * TaskScheduler.FromCurrentSynchronizationContext, which throws InvalidOperationException on a
 * thread with no synchronization context. So a task can only be created on a thread that has one,
 * and its action later runs on that context. Callback only posts the action as a task and returns
 * at once; there is no success, error or result handling.
 */
namespace ZalvaRo
{
	public class NGSimpleQueuedTask : IQueueable
	{
		private System.Action methodToCall;
		/// <summary>
		/// Captured in the constructor and protected, so a subclass can schedule more work on the
		/// same context.
		/// </summary>
		protected System.Threading.Tasks.TaskScheduler uiScheduler;

		public NGSimpleQueuedTask(System.Action methodToCall)
		{
			this.methodToCall = methodToCall;
			// Throws when the constructing thread has no SynchronizationContext, so this wrapper
			// can only be built on a thread that has one.
			uiScheduler = System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext();
		}

		public void Callback()
		{
			// Callback posts rather than runs: it returns before the action executes, whatever
			// thread calls it.
			System.Threading.Tasks.Task.Factory.StartNew(
				() =>
				{
					methodToCall();
				},
				System.Threading.CancellationToken.None,
				System.Threading.Tasks.TaskCreationOptions.None,
				uiScheduler
				);
		}
	}

	public class NGSimpleQueuedTask<ParameterType1> : IQueueable
	{
		private System.Action<ParameterType1> methodToCall;
		protected System.Threading.Tasks.TaskScheduler uiScheduler;

		/// <summary>
		/// The argument is captured at construction, so the action gets this value even if the
		/// caller's variable changes later; for a reference type the object itself is shared.
		/// </summary>
		ParameterType1 parameter1;

		public NGSimpleQueuedTask(System.Action<ParameterType1> methodToCall, ParameterType1 parameter1)
		{
			// Here the scheduler is captured before the fields are set. The order has no effect,
			// because nothing is scheduled until Callback.
			uiScheduler = System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext();
			this.methodToCall = methodToCall;
			this.parameter1 = parameter1;
		}

		public void Callback()
		{
			System.Threading.Tasks.Task.Factory.StartNew(
				() =>
				{
					methodToCall(parameter1);
				},
				System.Threading.CancellationToken.None,
				System.Threading.Tasks.TaskCreationOptions.None,
				uiScheduler
				);
		}
	}

	/// <summary>
	/// Two-argument form with the same capture-then-post pattern; the stored arguments are passed
	/// in declaration order.
	/// </summary>
	public class NGSimpleQueuedTask<ParameterType1, ParameterType2> : IQueueable
	{
		private System.Action<ParameterType1, ParameterType2> methodToCall;
		protected System.Threading.Tasks.TaskScheduler uiScheduler;

		ParameterType1 parameter1;
		ParameterType2 parameter2;

		public NGSimpleQueuedTask(System.Action<ParameterType1, ParameterType2> methodToCall, ParameterType1 parameter1, ParameterType2 parameter2)
		{
			this.methodToCall = methodToCall;
			this.parameter1 = parameter1;
			this.parameter2 = parameter2;
			uiScheduler = System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext();
		}

		public void Callback()
		{
			// Each call to Callback posts a new task, so calling it twice runs the action twice
			// with the same stored arguments.
			System.Threading.Tasks.Task.Factory.StartNew(
				() =>
				{
					methodToCall(parameter1, parameter2);
				},
				System.Threading.CancellationToken.None,
				System.Threading.Tasks.TaskCreationOptions.None,
				uiScheduler
				);
		}
	}

	/// <summary>
	/// Three-argument form; ParameterType1 to ParameterType3 map in order onto the action's
	/// parameters.
	/// </summary>
	public class NGSimpleQueuedTask<ParameterType1, ParameterType2, ParameterType3> : IQueueable
	{
		private System.Action<ParameterType1, ParameterType2, ParameterType3> methodToCall;
		protected System.Threading.Tasks.TaskScheduler uiScheduler;

		ParameterType1 parameter1;
		ParameterType2 parameter2;
		ParameterType3 parameter3;

		public NGSimpleQueuedTask(System.Action<ParameterType1, ParameterType2, ParameterType3> methodToCall, ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3)
		{
			this.methodToCall = methodToCall;
			this.parameter1 = parameter1;
			this.parameter2 = parameter2;
			this.parameter3 = parameter3;
			uiScheduler = System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext();
		}

		public void Callback()
		{
			// The action runs on the captured scheduler, not on the thread that invoked Callback.
			System.Threading.Tasks.Task.Factory.StartNew(
				() =>
				{
					methodToCall(parameter1, parameter2, parameter3);
				},
				System.Threading.CancellationToken.None,
				System.Threading.Tasks.TaskCreationOptions.None,
				uiScheduler
				);
		}
	}

	/// <summary>
	/// Four-argument form; like the others, it needs the constructing thread's synchronization
	/// context.
	/// </summary>
	public class NGSimpleQueuedTask<ParameterType1, ParameterType2, ParameterType3, ParameterType4> : IQueueable
	{
		private System.Action<ParameterType1, ParameterType2, ParameterType3, ParameterType4> methodToCall;
		protected System.Threading.Tasks.TaskScheduler uiScheduler;

		ParameterType1 parameter1;
		ParameterType2 parameter2;
		ParameterType3 parameter3;
		ParameterType4 parameter4;

		public NGSimpleQueuedTask(System.Action<ParameterType1, ParameterType2, ParameterType3, ParameterType4> methodToCall, ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4)
		{
			this.methodToCall = methodToCall;
			this.parameter1 = parameter1;
			this.parameter2 = parameter2;
			this.parameter3 = parameter3;
			this.parameter4 = parameter4;
			uiScheduler = System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext();
		}

		public void Callback()
		{
			// CancellationToken.None and default creation options mean the posted task cannot be
			// cancelled through this call.
			System.Threading.Tasks.Task.Factory.StartNew(
				() =>
				{
					methodToCall(parameter1, parameter2, parameter3, parameter4);
				},
				System.Threading.CancellationToken.None,
				System.Threading.Tasks.TaskCreationOptions.None,
				uiScheduler
				);
		}
	}

	/// <summary>
	/// Five-argument form with the same construction and posting rules.
	/// </summary>
	public class NGSimpleQueuedTask<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5> : IQueueable
	{
		private System.Action<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5> methodToCall;
		protected System.Threading.Tasks.TaskScheduler uiScheduler;

		ParameterType1 parameter1;
		ParameterType2 parameter2;
		ParameterType3 parameter3;
		ParameterType4 parameter4;
		ParameterType5 parameter5;

		public NGSimpleQueuedTask(System.Action<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5> methodToCall, ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, ParameterType5 parameter5)
		{
			this.methodToCall = methodToCall;
			this.parameter1 = parameter1;
			this.parameter2 = parameter2;
			this.parameter3 = parameter3;
			this.parameter4 = parameter4;
			this.parameter5 = parameter5;
			// The scheduler is captured last here, after the five arguments are stored; as in
			// every form, this must happen on the context where the action is to run.
			uiScheduler = System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext();
		}

		public void Callback()
		{
			System.Threading.Tasks.Task.Factory.StartNew(
				() =>
				{
					methodToCall(parameter1, parameter2, parameter3, parameter4, parameter5);
				},
				System.Threading.CancellationToken.None,
				System.Threading.Tasks.TaskCreationOptions.None,
				uiScheduler
				);
		}
	}

	/// <summary>
	/// Six-argument form, the largest of the wrappers.
	/// </summary>
	public class NGSimpleQueuedTask<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6> : IQueueable
	{
		private System.Action<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6> methodToCall;
		protected System.Threading.Tasks.TaskScheduler uiScheduler;

		ParameterType1 parameter1;
		ParameterType2 parameter2;
		ParameterType3 parameter3;
		ParameterType4 parameter4;
		ParameterType5 parameter5;
		ParameterType6 parameter6;

		public NGSimpleQueuedTask(System.Action<ParameterType1, ParameterType2, ParameterType3, ParameterType4, ParameterType5, ParameterType6> methodToCall, ParameterType1 parameter1, ParameterType2 parameter2, ParameterType3 parameter3, ParameterType4 parameter4, ParameterType5 parameter5, ParameterType6 parameter6)
		{
			this.methodToCall = methodToCall;
			this.parameter1 = parameter1;
			this.parameter2 = parameter2;
			this.parameter3 = parameter3;
			this.parameter4 = parameter4;
			this.parameter5 = parameter5;
			this.parameter6 = parameter6;
			uiScheduler = System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext();
		}

		public void Callback()
		{
			// The six stored arguments are passed to the action when the posted task runs on
			// uiScheduler.
			System.Threading.Tasks.Task.Factory.StartNew(
				() =>
				{
					methodToCall(parameter1, parameter2, parameter3, parameter4, parameter5, parameter6);
				},
				System.Threading.CancellationToken.None,
				System.Threading.Tasks.TaskCreationOptions.None,
				uiScheduler
				);
		}
	}
}
