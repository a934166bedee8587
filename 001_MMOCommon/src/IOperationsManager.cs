/*
 * Manager contract that registers operations and unregisters them by EType, pumps them through
 * Update, and routes requests and responses by EType; request handling returns a reply dictionary
 * and passes its ReturnCode out.
 */
using System.Collections.Generic;

using MMO.Common.Operations;

namespace MMO.Common
{
	public interface IOperationsManager
	{
		bool Register(IOperation op);
		bool UnRegister(EType eType);

		void Update();

		Dictionary<byte, object> OnOperationRequested(EType eType, Dictionary<byte, object> data, out ReturnCode returnCode);
		bool OnOperationResponsed(EType eType, Dictionary<byte, object> data, ReturnCode returnCode);
	}
}
