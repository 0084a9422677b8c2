/*
 * Three criteria matching the search-field XML attribute names.
 */
using System;

namespace SelriVel.Tools.SearchUI
{
    enum enumCriteria
    {
        Name,
        Type,
        Display_name
    }
}
