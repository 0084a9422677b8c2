using System.Threading;
using System.Windows.Forms;

namespace Tests.TestHelpers
{
    /// <summary>
    /// Each test has a UI thread of its own, while Mono's WinForms synchronization context posts to the first one only;
    /// set on a test's UI thread, this one makes background workers report back through the given window.
    /// </summary>
    public class WindowContext : SynchronizationContext
    {
        private readonly Control m_objWindow;

        public WindowContext(Control p_objWindow)
        {
            m_objWindow = p_objWindow;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            m_objWindow.BeginInvoke(d, state);
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            m_objWindow.Invoke(d, state);
        }
    }
}
