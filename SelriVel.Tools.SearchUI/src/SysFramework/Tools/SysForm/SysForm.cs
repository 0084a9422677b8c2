/*
 * SysForm is a base form that styles and decorates a tree of child controls once a caller passes a
 * control collection to RegisterControlEvents. That walk hooks focus and mouse handlers on every
 * control, adds a paint handler to panels, and gives tool strips an Office2007Renderer. When a
 * text box gains focus, its containing panel repaints and draws a border around it. Buttons show
 * an image from a satellite assembly while the pointer is over them. Rounded edges, when enabled,
 * are applied on the first paint. Exceptions are logged through SearchUserControl.LogError instead
 * of being rethrown.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using Logger;
using System.Runtime.InteropServices;
using System.IO;
using System.Resources;
using SelriVel.Tools.SearchUI;
using Office2007Renderer;

namespace SysFramework.Tools.SysForm
{
    public class SysForm : Form  
    {
        #region class Constants

        public const string CLASS_NAME = "SysForm";
        private static Color FocusColor = Color.Red;
      
        /// <summary>
        /// The satellite file is looked up in the folder of the executing assembly, and the image
        /// is read from it as a manifest resource by this name.
        /// </summary>
        private static string SatelliteDllName = "SatelliteAssembly.dll";
        private static string SatelliteButtonImage = "SatelliteAssembly.OUTLOOKBUTTONHIGHLIGHT.png";

        #endregion
        #region Class Variables
         /// <summary>
         /// This makes SysForm_Paint build the rounded region only once. It is set only when
         /// IsRoundedEdges was true at a paint.
         /// </summary>
         private bool IsPainted = false;
        public static ExceptionLogger m_objLogFile = new ExceptionLogger("");
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.BindingSource bindingSource1;
        #endregion
        #region Class Properties
        /// <summary>
        /// Setting this to true takes effect at the next paint. Setting it back to false afterwards
        /// does not undo a region that was already applied.
        /// </summary>
        private bool f_IsRoundedEdges = false;
        public bool IsRoundedEdges
        {
            get
            {
                return f_IsRoundedEdges;
            }
            set
            {
                f_IsRoundedEdges = value;
            }
        }
        #endregion
        #region Interop Methods

        /// <summary>
        /// The returned GDI region handle must be released with DeleteObject after use.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
        private static extern IntPtr CreateRoundRectRgn
       (
           int nLeftRect,
           int nTopRect,
           int nRightRect,
           int nBottomRect,
           int nWidthEllipse,
           int nHeightEllipse
       );

        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// GetFocus returns the window handle that has keyboard focus for the calling thread. It is
        /// used to find the focused control during painting.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern System.IntPtr GetFocus();


        #endregion
        #region Constructor
        public SysForm()
        {
            try
            {
                InitializeComponent();
            }
            catch (System.Exception x_Err)
            {
                // If InitializeComponent fails, the error is logged and the form is still
                // constructed.
                SearchUserControl.LogError(CLASS_NAME, CLASS_NAME, x_Err);
            }
        }
        #endregion
        #region Register Draw Event Focus and UnFocus
        /// <summary>
        /// Handlers are attached with +=, so calling this again on the same controls attaches every
        /// handler a second time.
        /// </summary>
        protected void RegisterControlEvents(System.Windows.Forms.Control.ControlCollection p_objControls)
        {
            try
            {
                 foreach (Control objControl in p_objControls)
                {
                        objControl.Enter+=new EventHandler(ControlReceivedFocus);
                        objControl.MouseEnter += new EventHandler(ControlMouseEnter);
                        objControl.MouseLeave += new EventHandler(ControlMouseLeave);
                        // Only panels get the paint handler, because the focus border is drawn by
                        // the panel that directly contains the focused text box.
                        if (objControl is Panel)
                        {
                            objControl.Paint += new PaintEventHandler(ControlPaintEvent);
                        }
                        else if (objControl is ToolStrip)
                        {
                            ((ToolStrip)objControl).RenderMode = ToolStripRenderMode.Professional;
                            ((ToolStrip)objControl).Renderer = new Office2007Renderer.Office2007Renderer();
                        }
                        else if (objControl is MenuStrip)
                        {
                            ((MenuStrip)objControl).RenderMode = ToolStripRenderMode.Professional;
                            ((MenuStrip)objControl).Renderer = new Office2007Renderer.Office2007Renderer();
                        }
                        else if (objControl is StatusStrip)
                        {
                            ((StatusStrip)objControl).Renderer = new Office2007Renderer.Office2007Renderer();

                        }
                    // The walk recurses into every control that has children, whatever its type,
                    // so nested panels and strips are handled too.
                    if (objControl.Controls.Count != 0)
                    {
                        RegisterControlEvents(objControl.Controls);
                    }
                }
                // This runs at the end of every recursive call, so the form is refreshed once per
                // level of nesting.
                this.Refresh();
            }
            catch (System.Exception x_Err)
            {
                SearchUserControl.LogError(CLASS_NAME, "RegisterControlEvents", x_Err);
            }
        }
        private void ControlPaintEvent(Object sender,PaintEventArgs e)
        {
            Pen objPen = null;
            // Control.FromHandle returns null when the focused window is not a Windows Forms
            // control, and the checks below handle that case.
            System.Windows.Forms.Control ActiveControl = Control.FromHandle(GetFocus());
            Color color=Color.Orange;
           
            Color FormColor = Color.FromArgb(227, 239, 255);
            try
            {

                if (ActiveControl is TextBox && ActiveControl.Parent!=null)
                {
                    // Orange is the default. CornflowerBlue is used when the text box's parent has
                    // a back color other than FormColor.
                    if (ActiveControl.Parent.BackColor != FormColor)
                        color = Color.CornflowerBlue;
                }
                // The border is drawn only by the panel that is the direct parent of the focused
                // text box, so other panels paint nothing.
                if (ActiveControl != null && ActiveControl is TextBox && sender is Panel && ActiveControl.Parent == (Control) sender)
                {
                    objPen = new Pen(color);
                    int PenWidth = 3;
                    // PenWidth / 2 is integer division and gives 1. A box at (10,20) sized 100x20
                    // gets the rectangle (9,19,101,21). The pen itself is one pixel wide.
                    Rectangle objRectangle = new Rectangle(ActiveControl.Location.X - (PenWidth / 2),
                        ActiveControl.Location.Y - (PenWidth / 2), ActiveControl.Width + (PenWidth / 2),
                        ActiveControl.Height + (PenWidth / 2));
                    e.Graphics.DrawRectangle(objPen, objRectangle);
                }
            }
            catch (Exception x_Err)
            {
                SearchUserControl.LogError(CLASS_NAME, "ControlPaintEvent", x_Err);
            }
            finally
            {
                if (objPen!=null)
                {
                    objPen.Dispose();
                }
                
            }
        }
        private void ControlMouseLeave(object sender, EventArgs e)
        {
            try
            {
                if (sender is ToolStripButton)
                {
                    ((ToolStripButton)sender).BackgroundImage = null;
                }
                else
                {
                    // Controls other than buttons are ignored. The cast throws, and the error is
                    // logged, if the sender is not a Control.
                    Control objControl = (Control) sender;
                    if (objControl is Button)
                    {
                        ((Button) objControl).BackgroundImage = null;
                    }
                }
                
            }
            catch (Exception x_Err)
            {
                SearchUserControl.LogError(CLASS_NAME, "ControlMouseLeave", x_Err);
            }
            
        }

        private void ControlMouseEnter(object sender, EventArgs e)
        {
            try
            {
                if(sender is ToolStripButton)
                {
                    ((ToolStripButton) sender).BackgroundImageLayout = ImageLayout.Stretch;
                    this.Refresh();
                }
                else
                {
                    Control objControl = (Control)sender;
                    if (objControl is Button)
                    {
                        // The satellite assembly is loaded and a new Bitmap is created each time
                        // the pointer enters a button.
                        Image objImage = GetBackGroundImageOfButton();
                        if (objImage != null)
                        {
                            ((Button)objControl).BackgroundImage = objImage;
                            ((Button)objControl).BackgroundImageLayout = ImageLayout.Stretch;
                          
                      
                        }
                    }
                    
                }
                
            }
            catch(System.Exception x_Err)
            {
                SearchUserControl.LogError(CLASS_NAME, "ControlMouseEnter", x_Err);
            }
        }
        /// <summary>
        /// This returns null when the resource is missing or any step throws. A thrown exception is
        /// logged first.
        /// </summary>
        private Image GetBackGroundImageOfButton()
        {
            try
            {
                var m_objSatelliteFileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" +

                                  SatelliteDllName;
                Assembly m_objSatelliteAssembly = Assembly.LoadFrom(m_objSatelliteFileName);
                Stream m_objStreamOfImage = m_objSatelliteAssembly.GetManifestResourceStream(SatelliteButtonImage);

                if (m_objStreamOfImage != null)
                {
                    Bitmap m_objImageButton = new Bitmap(m_objStreamOfImage);

                    return m_objImageButton;
                }
                return null;
            }
            catch(System.Exception x_Err)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetBackGroundImageOfButton", x_Err);
            }
            return null;
        }
        private void ControlReceivedFocus(object sender, System.EventArgs e)
        {
            try
            {
                Control objControl=(Control)sender;
                if (sender is TextBox)
                {
                    // Refreshing the whole form erases the border around the previously focused
                    // box. Invalidating the parent panel then draws the border around the new one.
                    this.Refresh();
                    objControl.Parent.Invalidate();
                }
                else
                {
                    objControl.Invalidate();
                }
            }
            catch (System.Exception x_Err)
            {
                SearchUserControl.LogError(CLASS_NAME, "ControlReceivedFocus", x_Err);
            }
        }

        #endregion
        #region Event Methods
        private void SysForm_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // CreateRoundRectRgn uses the form's current Width and Height with 50x50 corner
                // ellipses. Removing the border first makes the region cover the whole window.
                if (IsRoundedEdges && IsPainted == false)
                {
                    IsPainted = true;
                    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                    IntPtr ip = CreateRoundRectRgn(0, 0, Width, Height, 50, 50);
                    //Allows the form to be of rounded edges
                    this.Region = System.Drawing.Region.FromHrgn(ip);
                    // return the memory back to the system
                    DeleteObject(ip);
                }
            }
            catch (System.Exception x_Err)
            {
                SearchUserControl.LogError(CLASS_NAME, "SysForm_Paint", x_Err);
            }
           
        }

        private void SysForm_Enter(object sender, EventArgs e)
        {
        }
        #endregion

        private void textBox1_MouseEnter(object sender, EventArgs e)
        {

        }

        private void toolStripButton2_MouseEnter(object sender, EventArgs e)
        {

        }

        #region Designer Methods
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This wires SysForm_Paint and SysForm_Enter to the form's Paint and Enter events. Without
        /// it, rounded edges would never be applied.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            this.SuspendLayout();
            // 
            // SysForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(388, 322);
            this.Name = "SysForm";
            this.Text = "Form2";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.SysForm_Paint);
            this.Enter += new System.EventHandler(this.SysForm_Enter);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
