/*
 * Defines the EOpRet outcome codes and the operation contract. An IOperation has an EType and a
 * settable manager, and creates an IOperationHandler. The handler's Start, which takes a
 * byte-keyed data dictionary, and its Update both report SUCCESS, IN_PROGRESS or FAULED.
 */
using System;
using System.Collections.Generic;

using MMO.Common.Operations;

namespace MMO.Common
{
	public enum EOpRet : int
	{
		SUCCESS = 0,
		IN_PROGRESS,
		FAULED
	}

	public interface IOperation : IDisposable
	{
		EType OpType { get; }
		IOperationsManager OpManager { get; set; }

		IOperationHandler CreateHandler();
	}

	public interface IOperationHandler : IDisposable
	{
		EOpRet Start(Dictionary<byte, object> arData);
		EOpRet Update();
		void   End();

		OperationData GetRequest();
		OperationData GetResponse();

		void OnWaitResponse();
		void OnFauled(ReturnCode code);
	}
}
