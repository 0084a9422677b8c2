/*
 * Turns on user painting and optimized double buffering for a SplitContainer and for both of its
 * panels. Control.SetStyle is protected, so reflection is used to call it on Panel1 and Panel2,
 * which the container cannot otherwise reach.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

namespace SelriVel.Tools.SearchUI.Classes
{
    public class NonFlickerSplitContainer : SplitContainer
    {
        public NonFlickerSplitContainer()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            MethodInfo mi = typeof(Control).GetMethod("SetStyle", BindingFlags.Instance | BindingFlags.NonPublic);
            Object[] args = new Object[] { ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true };
            mi.Invoke(Panel1, args);
            mi.Invoke(Panel2, args);
        }
    }
}
