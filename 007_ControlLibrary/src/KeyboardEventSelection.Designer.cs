namespace ControlLibrary
{
    partial class KeyboardEventSelection
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem();
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem();
            this.listView1 = new System.Windows.Forms.ListView();
            this.chEventName = new System.Windows.Forms.ColumnHeader();
            this.chEventCode = new System.Windows.Forms.ColumnHeader();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtEventCode = new System.Windows.Forms.TextBox();
            this.lblEnterEventCode = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Columns.Add(this.chEventName);
            this.listView1.Columns.Add(this.chEventCode);
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            listViewItem1.Text = "Arrival";
            listViewItem1.SubItems.Add("AR");
            listViewItem2.Text = "Mating";
            listViewItem2.SubItems.Add("MT");
            this.listView1.Items.Add(listViewItem1);
            this.listView1.Items.Add(listViewItem2);
            this.listView1.Location = new System.Drawing.Point(0, 31);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(240, 237);
            this.listView1.TabIndex = 3;
            this.listView1.TabStop = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            this.listView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView1_KeyDown);
            // 
            // chEventName
            // 
            this.chEventName.Text = "Event Name";
            this.chEventName.Width = 170;
            // 
            // chEventCode
            // 
            this.chEventCode.Text = "Code";
            this.chEventCode.Width = 55;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(231)))), ((int)(((byte)(255)))));
            this.panel1.Controls.Add(this.txtEventCode);
            this.panel1.Controls.Add(this.lblEnterEventCode);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(240, 31);
            // 
            // txtEventCode
            // 
            this.txtEventCode.Location = new System.Drawing.Point(156, 5);
            this.txtEventCode.MaxLength = 2;
            this.txtEventCode.Name = "txtEventCode";
            this.txtEventCode.Size = new System.Drawing.Size(38, 21);
            this.txtEventCode.TabIndex = 2;
            this.txtEventCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtEventCode_KeyPress);
            this.txtEventCode.TextChanged += new System.EventHandler(this.txtEventCode_TextChanged);
            this.txtEventCode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.KeyboardEventSelection_KeyDown);
            // 
            // lblEnterEventCode
            // 
            this.lblEnterEventCode.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblEnterEventCode.Location = new System.Drawing.Point(30, 7);
            this.lblEnterEventCode.Name = "lblEnterEventCode";
            this.lblEnterEventCode.Size = new System.Drawing.Size(120, 17);
            this.lblEnterEventCode.Text = global::CommonLibrary.Language.GetString("EnterEventCode");
            // 
            // KeyboardEventSelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.panel1);
            this.Name = "KeyboardEventSelection";
            this.Size = new System.Drawing.Size(240, 268);
            this.GotFocus += new System.EventHandler(this.KeyboardEventSelection_GotFocus);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.KeyboardEventSelection_KeyDown);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
