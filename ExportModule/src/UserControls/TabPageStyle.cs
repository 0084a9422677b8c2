/*
 * Two tab page appearance values: Flat is 0 and Default is 1.
 */
namespace ExportModule.UserControls
{
    public enum TabPageStyle
    {
        Flat = 0,
        Default = 1,
    }
}
