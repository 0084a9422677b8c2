/*
 * A borderless splash screen that fades itself in and out. It starts at half opacity, and a 60 ms
 * WinForms timer raises the opacity to full, then lowers it to zero, and then the form closes
 * itself. Constructor progress and any timer errors go to a shared static ExceptionLogger.
 */
using Logger;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace EDB_Recovery
{
    public class Splash : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labOtlk_CopyrightYear;
        internal string CLASS_NAME = "Splash Class";
        System.Windows.Forms.Timer m_objTimer = new System.Windows.Forms.Timer();
        public static Logger.ExceptionLogger m_objLogFile = new Logger.ExceptionLogger("");
        private bool fadeIn = true;
        private bool fadeOut = false;
        public Splash()
        {

            FormBorderStyle = FormBorderStyle.None;
            this.Opacity = .5;
            m_objLogFile.LogDebug("before initialize");
            InitializeComponent();
            m_objLogFile.LogDebug("after initialize");
            // The timer starts only after InitializeComponent, so the fade runs on a fully built
            // form.
            this.SetAndStartTimer();
            m_objLogFile.LogDebug("end splash");
        }
        private void SetAndStartTimer()
        {
            try
            {
                // Each tick changes opacity by 0.02. Going from 0.5 to 1 takes about 25 ticks
                // (about 1.5 s), and going from 1 back to 0 takes about 50 ticks (about 3 s).
                m_objTimer.Interval = 60;
                m_objTimer.Tick += this.t_Tick;
                m_objTimer.Start();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SetAndStartTimer", ex);
            }
        }
        private void t_Tick(object sender, EventArgs e)
        {
            // This local hides the field of the same name. The method name is logged through the
            // local, and the class name through this.CLASS_NAME.
            string CLASS_NAME = "t_Tick";
            try
            {
                if (fadeIn)
                {
                    if (this.Opacity < 1)
                    {
                        this.Opacity += .02;
                    }
                    else
                    {
                        // Reaching full opacity switches the form from the fade-in phase to the
                        // fade-out phase.
                        fadeIn = false;
                        fadeOut = true;
                    }
                }
                else if (fadeOut)
                {
                    if (this.Opacity > 0)
                    {
                        this.Opacity -= .02;
                    }
                    else
                    {
                        fadeOut = false;
                    }
                }
                // This is true only after fade-out reaches zero. The timer is stopped before
                // Close, so no further ticks act on the closing form.
                if (!fadeIn && !fadeOut)
                {
                    m_objTimer.Stop();
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(this.CLASS_NAME, CLASS_NAME, ex);
            }
        }

        #region Other Code


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Splash));
            this.labOtlk_CopyrightYear = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labOtlk_CopyrightYear
            // 
            this.labOtlk_CopyrightYear.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labOtlk_CopyrightYear.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.labOtlk_CopyrightYear.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labOtlk_CopyrightYear.ForeColor = System.Drawing.SystemColors.Menu;
            this.labOtlk_CopyrightYear.Location = new System.Drawing.Point(27, 158);
            this.labOtlk_CopyrightYear.Margin = new System.Windows.Forms.Padding(0);
            this.labOtlk_CopyrightYear.Name = "labOtlk_CopyrightYear";
            this.labOtlk_CopyrightYear.Size = new System.Drawing.Size(297, 18);
            this.labOtlk_CopyrightYear.TabIndex = 3;
            this.labOtlk_CopyrightYear.Text = "© Copyright " + System.DateTime.Now.Year.ToString() + " PrinoVex Software Pvt. Ltd.";
            this.labOtlk_CopyrightYear.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Splash
            // 
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(349, 182);
            this.Controls.Add(this.labOtlk_CopyrightYear);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Splash";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);

        }
        #endregion


    }
}
