/*
 * Declares an empty internal class with no members.
 */
namespace SelriVel.Tools.SearchUI
{
    class Common
    {

    }

}
