/*
 * A dialog where the user checks which of several duplicate contacts to synchronize. The caller
 * fills the public checkedListBox1 and sets the text shown next to the e-mail label with SetLabel.
 * Clicking OK copies the checked positions into ReturnValue and closes the window. Captions use
 * the culture named by Settings.Default.Language.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Torratia
{
    public class ContactDuplicityWindow : Form
    {
        private static log4net.ILog Log = log4net.LogManager.GetLogger(typeof(ContactDuplicityWindow));

        // Pro jazykové překlady
        private System.Resources.ResourceManager locRM = new System.Resources.ResourceManager("Torratia.Language.Lang", System.Reflection.Assembly.GetExecutingAssembly());

        private System.Globalization.CultureInfo cul;

        /// <summary>
        /// Holds the checked indices from checkedListBox1 after OK is clicked. Closing the dialog
        /// any other way leaves it unset, so null means the user did not confirm.
        /// </summary>
        public List<int> ReturnValue { get; set; }

        public ContactDuplicityWindow()
        {
            InitializeComponent();
            // The culture is read from settings on each construction, so a changed Language
            // setting applies to the next dialog that is created.
            cul = System.Globalization.CultureInfo.CreateSpecificCulture(Torratia.Properties.Settings.Default.Language);
            ActualizeElements();
        }


        private void btnDupOk_Click(object sender, EventArgs e)
        {
            ReturnValue = new List<int>();
            // CheckedIndices yields positions in the list, not the items, so the caller must map
            // them back to its own data. With nothing checked, the result is an empty list rather
            // than null.
            foreach (var i in this.checkedListBox1.CheckedIndices)
            {
                ReturnValue.Add((int)i);
            }
            this.Close();
        }

        public void SetLabel(string text)
        {
            this.lblEmail.Text = text;

        }

        private void ActualizeElements()
        {
            try
            {
                // An exception on any lookup skips the remaining captions and is only logged.
                this.Text = locRM.GetString("contactDuplicityWindow", cul);
                this.duplFirstRow.Text = locRM.GetString("duplFirstRow", cul);
                this.lblDupEmail.Text = locRM.GetString("lblDupEmail", cul);
                this.duplSecondRow.Text = locRM.GetString("duplSecondRow", cul);
                this.btnDupOk.Text = locRM.GetString("btnDupOk", cul);

            }
            catch (Exception ex)
            {
                Log.Error("Chybí jazykový popisek ContactDuplicityWindow", ex);

            }
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;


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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContactDuplicityWindow));
            this.btnDupOk = new System.Windows.Forms.Button();
            this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
            this.lblEmail = new System.Windows.Forms.Label();
            this.duplFirstRow = new System.Windows.Forms.Label();
            this.lblDupEmail = new System.Windows.Forms.Label();
            this.duplSecondRow = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnDupOk
            // 
            this.btnDupOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDupOk.Location = new System.Drawing.Point(337, 298);
            this.btnDupOk.Name = "btnDupOk";
            this.btnDupOk.Size = new System.Drawing.Size(75, 23);
            this.btnDupOk.TabIndex = 1;
            this.btnDupOk.Text = "button1";
            this.btnDupOk.UseVisualStyleBackColor = true;
            this.btnDupOk.Click += new System.EventHandler(this.btnDupOk_Click);
            // 
            // checkedListBox1
            // 
            this.checkedListBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkedListBox1.CheckOnClick = true;
            this.checkedListBox1.FormattingEnabled = true;
            this.checkedListBox1.Location = new System.Drawing.Point(12, 90);
            this.checkedListBox1.Name = "checkedListBox1";
            this.checkedListBox1.Size = new System.Drawing.Size(400, 199);
            this.checkedListBox1.TabIndex = 2;
            // 
            // lblEmail
            // 
            this.lblEmail.AutoSize = true;
            this.lblEmail.Location = new System.Drawing.Point(82, 35);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(35, 13);
            this.lblEmail.TabIndex = 3;
            this.lblEmail.Text = "label1";
            // 
            // duplFirstRow
            // 
            this.duplFirstRow.AutoSize = true;
            this.duplFirstRow.Location = new System.Drawing.Point(12, 13);
            this.duplFirstRow.Name = "duplFirstRow";
            this.duplFirstRow.Size = new System.Drawing.Size(222, 13);
            this.duplFirstRow.TabIndex = 4;
            this.duplFirstRow.Text = "Byly nalezeny duplicitni zaznamy kontaktu pro";
            // 
            // lblDupEmail
            // 
            this.lblDupEmail.AutoSize = true;
            this.lblDupEmail.Location = new System.Drawing.Point(15, 35);
            this.lblDupEmail.Name = "lblDupEmail";
            this.lblDupEmail.Size = new System.Drawing.Size(37, 13);
            this.lblDupEmail.TabIndex = 5;
            this.lblDupEmail.Text = "e-mail:";
            // 
            // duplSecondRow
            // 
            this.duplSecondRow.AutoSize = true;
            this.duplSecondRow.Location = new System.Drawing.Point(15, 65);
            this.duplSecondRow.Name = "duplSecondRow";
            this.duplSecondRow.Size = new System.Drawing.Size(167, 13);
            this.duplSecondRow.TabIndex = 6;
            this.duplSecondRow.Text = "Vyber kontaktu pro synchronizaci:";
            // 
            // ContactDuplicityWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(424, 333);
            this.Controls.Add(this.duplSecondRow);
            this.Controls.Add(this.lblDupEmail);
            this.Controls.Add(this.duplFirstRow);
            this.Controls.Add(this.lblEmail);
            this.Controls.Add(this.checkedListBox1);
            this.Controls.Add(this.btnDupOk);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ContactDuplicityWindow";
            this.Text = "ContactDuplicityWindow";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private Button btnDupOk;
        /// <summary>
        /// Public so the caller can fill Items before showing the dialog; CheckOnClick lets a
        /// single click toggle an item.
        /// </summary>
        public CheckedListBox checkedListBox1;
        private Label lblEmail;
        private Label duplFirstRow;
        private Label lblDupEmail;
        private Label duplSecondRow;
    }
}
