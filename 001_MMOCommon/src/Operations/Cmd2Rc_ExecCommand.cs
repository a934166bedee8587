/*
 * Cmd2Rc_ExecCommand operation: the request sends a command string; the response returns an
 * m_bIsCorrect flag and a text string.
 */
namespace MMO.Common.Operations
{
    public class Cmd2Rc_ExecCommand : BaseOperation
    {
        public override EType OpType => EType.Cmd2Rc_ExecCommand;

        public class Request : OperationData
        {
            public string m_command;
        }

        public class Response : OperationData
        {
            public bool m_bIsCorrect;
            public string m_text;
        }
    }
}
