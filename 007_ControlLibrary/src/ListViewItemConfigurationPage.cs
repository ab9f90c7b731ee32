/*
 * Lets the user pick a list display layout from a combo box filled with category names. A change
 * of selection shows that layout's description and saves the choice to
 * Configurations.CurrentConfiguration at once. The name-to-description map is read once in the
 * constructor and used later by the change handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CommonLibrary;
using CustomListviewItems;

namespace ControlLibrary
{
    /// <summary>
    /// Summary description for ListViewItemConfigurationPage.
    /// </summary>
    public class ListViewItemConfigurationPage : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.ComboBox cbConfigurations;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblChoose;

        Dictionary<string, string> catNamesAndDescs;
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.lblChoose = new System.Windows.Forms.Label();
            this.cbConfigurations = new System.Windows.Forms.ComboBox();
            this.lblDescription = new System.Windows.Forms.Label();

            this.SuspendLayout();
            // 
            // lblChoose
            // 
            this.lblChoose.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblChoose.Location = new System.Drawing.Point(3, 10);
            this.lblChoose.Name = "lblChoose";
            this.lblChoose.Size = new System.Drawing.Size(234, 20);
            this.lblChoose.Text = "Choose a configuration:";
            // 
            // cbConfigurations
            // 
            this.cbConfigurations.Location = new System.Drawing.Point(17, 33);
            this.cbConfigurations.Name = "cbConfigurations";
            this.cbConfigurations.Size = new System.Drawing.Size(220, 22);
            this.cbConfigurations.TabIndex = 1;
            this.cbConfigurations.SelectedIndexChanged += new System.EventHandler(this.cbConfigurations_SelectedIndexChanged);
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(3, 67);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(234, 189);

            // 
            //ListViewItemConfigurationPage
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.cbConfigurations);
            this.Controls.Add(this.lblChoose);
            this.Name = "ListViewItemConfigurationPage";
            this.Size = new System.Drawing.Size(240, 268);
            this.ResumeLayout(false);
        }
        #endregion
        private System.ComponentModel.IContainer components = null;


        public ListViewItemConfigurationPage()
        {
            InitializeComponent();

            catNamesAndDescs = baseCategoryListViewItem.CategoryNamesAndDescriptions;
            foreach(string cat in catNamesAndDescs.Keys)
            {
                cbConfigurations.Items.Add(cat);
            }

            // Preselects the saved configuration, which fires the change handler and fills the
            // description. If the saved name is not in the list, IndexOf gives -1 and nothing is
            // selected.
            cbConfigurations.SelectedIndex = cbConfigurations.Items.IndexOf(Configurations.CurrentConfiguration);
            

        }

        private void cbConfigurations_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // An index of -1 means no item is chosen, so there is no key to look up.
            if (cbConfigurations.SelectedIndex == -1)
                return;
            string selected = (string)cbConfigurations.SelectedItem;
            lblDescription.Text = catNamesAndDescs[selected];
            Configurations.CurrentConfiguration = selected;
        }
    }
}
