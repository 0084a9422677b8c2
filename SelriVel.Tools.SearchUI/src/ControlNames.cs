/*
 * Declares identifiers for controls and buttons, numbered from zero in declaration order.
 */
namespace SelriVel.Tools.SearchUI
{
    enum ControlNames
    {
        SearchWord,
        Conjunction,
        StartDate,
        EndDate,
        tabPage,
        panel,
        toolStripButton,
        btnRemoveDuplicates,
        btnExportSelected,
        lblFoundCount,
        btnAddduplicates,
        ddbtnSortBy
    }
}
