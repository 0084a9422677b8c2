/*
 * Declares alert types numbered 0 to 3, brand values numbered from 1 rather than 0, and dialog
 * choices numbered 0 to 3.
 */
using System.Windows.Forms;
using SysFramework.Tools;

namespace SysFramework.Widgets.SysMessageAlert
{
    public enum MessageAlertType
    {
        ERROR = 0,
        WARNING =1,
        INFORMATION = 2,
        QUESTION = 3,
    }

    public enum BRAND_NAME
    {
        PRINOVEX = 1,
        QUARENOR = 2,
        SYNOMEX = 3,
    }

    public enum Choice
    {
        YESNO = 0,
        YES = 1,
        NO = 2,
        OK = 3
    }
}
