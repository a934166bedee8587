namespace MMO.Common.Operations
{
	/// <summary>
	/// Base of every operation: the operation type, the manager it is registered with, and the
	/// handler a client or server wrapper hands out (none here).
	/// </summary>
	public abstract class BaseOperation : IOperation
	{
		public abstract EType OpType { get; }

		public IOperationsManager OpManager { get; set; }

		public virtual IOperationHandler CreateHandler()
		{
			return null;
		}

		public virtual void Dispose()
		{
			OpManager = null;
		}
	}
}
