using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Tests.TestHelpers
{
    /// <summary>
    /// Runs code that opens windows or alerts (SysUtil.ShowAlert -> MessageBox) on an STA thread, while a WinForms timer
    /// records each window as it shows and closes it, so that nothing blocks.
    /// </summary>
    public static class WindowCatcher
    {
        /// <summary>
        /// Gives one line per window, in the order they showed: "TypeName: title", plus " | message" for a message box.
        /// </summary>
        /// <param name="p_Keep">A form for which it answers true (e.g. the program's own window) is left open.</param>
        /// <param name="p_Answer">The answer (button) given to a window instead of closing it; None closes it.</param>
        public static List<string> Run(Action p_Action, int p_iTimeoutMs = 60000, Func<Form, bool> p_Keep = null, Func<Form, DialogResult> p_Answer = null)
        {
            List<string> l_Windows = new List<string>();
            Exception l_Error = null;
            Thread l_Thread = new Thread(() =>
            {
                // Mono's WinForms context posts to the first UI thread of the process only: background workers started
                // here report back to this thread through WindowContext.
                WindowsFormsSynchronizationContext.AutoInstall = false;
                Control l_Marshal = new Control();
                l_Marshal.CreateControl();
                SynchronizationContext.SetSynchronizationContext(new WindowContext(l_Marshal));
                HashSet<Form> l_Seen = new HashSet<Form>();
                System.Windows.Forms.Timer l_Timer = new System.Windows.Forms.Timer { Interval = 100 };
                l_Timer.Tick += (s, e) =>
                {
                    foreach (Form l_Form in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        if (!l_Form.Visible || (p_Keep != null && p_Keep(l_Form)) || !l_Seen.Add(l_Form))
                            continue;
                        // Mono's message box keeps its text in a private field.
                        object l_Message = l_Form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(l_Form);
                        l_Windows.Add(l_Form.GetType().Name + ": " + l_Form.Text + (l_Message != null ? " | " + l_Message : ""));
                        DialogResult l_Answer = p_Answer != null ? p_Answer(l_Form) : DialogResult.None;
                        if (l_Answer != DialogResult.None)
                            l_Form.DialogResult = l_Answer;
                        else
                            l_Form.Close();
                    }
                };
                l_Timer.Start();
                try { p_Action(); }
                catch (Exception ex) { l_Error = ex; }
                finally
                {
                    l_Timer.Dispose();
                    l_Marshal.Dispose();
                    WindowsFormsSynchronizationContext.AutoInstall = true;
                }
            });
            l_Thread.IsBackground = true;
            l_Thread.SetApartmentState(ApartmentState.STA);
            l_Thread.Start();
            if (!l_Thread.Join(p_iTimeoutMs))
                throw new TimeoutException("Windows still open: " + string.Join("; ", l_Windows));
            if (l_Error != null)
                throw new TargetInvocationException(l_Error);
            return l_Windows;
        }
    }
}
