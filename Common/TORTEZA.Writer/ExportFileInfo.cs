namespace TORTEZA.Writer
{
    /// <summary>
    /// Payload of IWriter.onExportFileNameChanged (file-based writers).
    /// </summary>
    public class ExportFileInfo
    {
    }
}
