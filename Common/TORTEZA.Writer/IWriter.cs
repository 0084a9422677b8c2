/*
 * Declares what every writer offers: folders are created with AddFolder, items go in through
 * AddItem or AddFolderItems, and the outcome of each item is reported through the events, which
 * the Raise methods fire. ExportOptionView calls AddFolder once per distinct folder path before
 * adding items to it, and calls Release once after the last item.
 */
using System;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Writer
{
    #region Delegates
    public delegate void ExportDriveFull();
    public delegate void ExportFailure(ItemInfo p_Info);
    public delegate void ExportSuccess(ItemInfo p_Info);
    public delegate void ExportFileNameChanged(ExportFileInfo p_objEptFileInfo);
    #endregion

    /// <summary>
    /// A writer that recreates a source's folders and items in a target; it reports each item
    /// through OnExportSuccess / OnExportFailure.
    /// </summary>
    public interface IWriter
    {
        event ExportDriveFull OnExportDriveFull;
        event ExportFailure OnExportFailure;
        event ExportSuccess OnExportSuccess;
        event ExportFileNameChanged onExportFileNameChanged;

        bool DiskFullContinue { get; set; }

        bool AddFolder(Folder p_objFolder);
        bool AddFolderItems(Folder p_objFolder, CreateParams[] p_objParams);
        /// <summary>
        /// Overload that takes bare items instead of CreateParams wrappers.
        /// </summary>
        bool AddFolderItems(Folder p_objFolder, GenericMessageItem[] p_objItems);
        bool AddItem(Folder p_objFolder, CreateParams p_objParams);
        Guid GetWriterID();
        void RaiseOnExportDriveFull();
        void RaiseOnExportFailure(ItemInfo p_Info);
        void RaiseOnExportSuccess(ItemInfo p_Info);
        void RaiseOnFileNameChanged(ExportFileInfo p_objEptFileInfo);
        void Release();
    }
}
