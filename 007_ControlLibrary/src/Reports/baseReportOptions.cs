/*
 * Base control for report option panels, holding an optional identity input, shared images, common
 * label colours and a way to hand focus onward. Subclasses assign ctrlIdentity to expose its text
 * through Identity, override RefreshControls and SetControlValue to fill their inputs, and call
 * OnMoveDown to raise MoveEvent to whoever listens. SelectLastControl puts focus on the child with
 * the highest tab index.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ControlLibrary.Reports
{
    public delegate void Move(object sender, MoveEventArgs e);

    /// <summary>
    /// baseReportOptions is a template for other classes. It provides the properties used
    /// commonly between some of the reports.
    /// </summary>
    public class baseReportOptions : UserControl
    {
        protected const int defaultHeight = 32;
        protected const int defaultLeftWidth = 70;
        protected const int defaultRightWidth = 150;
        /// <summary>
        /// Stays null unless a subclass assigns it; until then Identity reads as null and writes to
        /// it are dropped.
        /// </summary>
        protected ValidatedIdentityTextBox ctrlIdentity = null;
        private System.ComponentModel.IContainer components = null;

        public event Move MoveEvent;

        /// <summary>
        /// Static, so every report options instance shares one ImageList; setting Images on any
        /// instance replaces it for all of them.
        /// </summary>
        public static ImageList images;

        #region Properties
        public string Identity
        {
            get
            {
                if (ctrlIdentity != null)
                    return ctrlIdentity.ControlText;
                else
                    return null;
            }
            set
            {
                if (ctrlIdentity != null)
                    ctrlIdentity.ControlText = value;
            }
        }

        public ImageList Images
        {
            get { return baseReportOptions.images; }
            set { baseReportOptions.images = value; }
        }
        #endregion
        public baseReportOptions()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Gives Label children the purple background with white text; other control types are left
        /// as they are.
        /// </summary>
        protected void InitializeLabels()
        {
            for (int i = 0; i < Controls.Count; i++)
            {
                if (Controls[i] is Label)
                {
                    Controls[i].BackColor = Color.FromArgb(149, 129, 180);
                    Controls[i].ForeColor = Color.White;
                }
            }
        }
        /// <summary>
        /// This method refresh the user interface of the control. It is suggested to overwrite this
        /// method and assign new value to display. 
        /// </summary>
        public virtual void RefreshControls()
        {
        }
        /// <summary>
        /// This method is meant to be overwritten to set every control's value.
        /// </summary>
        public virtual void SetControlValue()
        {
        }
        /// <summary>
        /// This method will be called when user Move Down to the next event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnMoveDown(MoveEventArgs e)
        {
            // Raises MoveEvent with this panel as the sender, passing the caller's arguments
            // unchanged.
            this.MoveEvent(this, e);
        }
        public void SelectLastControl()
        {
            int maxIndex = 0;   
            int lastIndex = 0;
            for (int i = 0; i < Controls.Count; i++)
            {
                //Control with TabStop==false are never assigned any index value in the TabIndex property. Therefore, the lastGroup 
                //being returned will always be ValidatedComboBox and TextBox. Thus, additional checking is added to check if 
                //the TAbIndex is valid. 
                if (Controls[i].TabStop)
                {
                    // Strict less-than keeps the first control in collection order when two share
                    // the top TabIndex, and lastIndex stays 0 when no tab-stop control has a
                    // TabIndex above zero, so Controls[0] gets focus in that case.
                    if (maxIndex < Controls[i].TabIndex)
                    {
                        maxIndex = Controls[i].TabIndex;
                        lastIndex = Controls.IndexOf(Controls[i]);
                    }
                }
            }

            Controls[lastIndex].Focus();
        }

        public void baseReportOptions_Paint(object senderm, PaintEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Scales child layout by screen DPI against a 96 DPI design base and hooks the empty Paint
        /// handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // baseReportOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "baseReportOptions";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.baseReportOptions_Paint);
            this.ResumeLayout(false);
        }

        #endregion

        protected enum Colors
        {
            white,
            purple
        }
    }
}
