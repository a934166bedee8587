/*
 * ExitWorld operation whose request and response both carry no fields.
 */
namespace MMO.Common.Operations
{
    public class ExitWorld : BaseOperation
    {
        public override EType OpType => EType.ExitWorld;

        public class Request : OperationData
        {
        }

        public class Response : OperationData
        {
        }
    }
}
