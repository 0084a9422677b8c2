using System.Windows.Forms;

namespace Office2007Renderer
{
    /// <summary>
    /// Renderer given to the tool strips, menu strips and status strips of the search UI.
    /// </summary>
    public class Office2007Renderer : ToolStripProfessionalRenderer
    {
    }
}
