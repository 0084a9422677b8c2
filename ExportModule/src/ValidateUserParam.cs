using System.Threading;

namespace ExportModule
{
    /// <summary>
    /// Hands one mailbox row to UserValidationControlPresenter.ValidateUser on its thread, and
    /// brings back the result; m_objDone is set when the validation has finished.
    /// </summary>
    public class ValidateUserParam
    {
        public int m_RowIndex;
        public bool m_blResult;
        public EventWaitHandle m_objDone;

        public ValidateUserParam(int p_RowIndex)
        {
            m_RowIndex = p_RowIndex;
            m_objDone = new ManualResetEvent(false);
        }
    }
}
