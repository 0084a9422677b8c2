// Stand-in for SysStartUpHelper.ValidateParameters, the licence-token check (a licensing service that can't be had):
// it always refuses, so the program shows its licence-error alert.
namespace SysStartUpHelper
{
    public static class ValidateParameters
    {
        /// <summary>Gives the licence mode ("DEMO"/"FULL") a valid token grants; this stand-in grants none.</summary>
        public static string ValidateJwtToken(string p_strToken, string p_strProductId)
        {
            return string.Empty;
        }
    }
}
