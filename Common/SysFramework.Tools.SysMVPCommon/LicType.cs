namespace SysFramework.Tools.SysMVPCommon
{
    /// <summary>Licence type of the viewer shell.</summary>
    public enum LicType { PRO }
}
