// Stand-in for SysFrame.Tools.OutlookComponent.Common (part of the EDB viewer shell, outside code that can't be had):
// only the member that EDB_Recovery's Program sets.
namespace SysFrame.Tools.OutlookComponent
{
    public static class Common
    {
        /// <summary>The program runs in demo mode (shown in the viewer's title).</summary>
        public static bool IsDemoVersion { get; set; }
    }
}
