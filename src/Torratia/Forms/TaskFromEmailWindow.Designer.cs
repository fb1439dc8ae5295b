namespace Torratia.Forms
{
    partial class TaskFromEmailWindow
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaskFromEmailWindow));
            this.lblSubject = new System.Windows.Forms.Label();
            this.txtSubject = new System.Windows.Forms.TextBox();
            this.lblStartDate = new System.Windows.Forms.Label();
            this.dtpStartDate = new System.Windows.Forms.DateTimePicker();
            this.lblDueDate = new System.Windows.Forms.Label();
            this.dtpDueDate = new System.Windows.Forms.DateTimePicker();
            this.lblPriority = new System.Windows.Forms.Label();
            this.cbPriority = new System.Windows.Forms.ComboBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.lblState = new System.Windows.Forms.Label();
            this.cbState = new System.Windows.Forms.ComboBox();
            this.lblRelatedTo = new System.Windows.Forms.Label();
            this.lblContactName = new System.Windows.Forms.Label();
            this.btnCreateTask = new System.Windows.Forms.Button();
            this.lblAssigned = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.attachments = new System.Windows.Forms.TreeView();
            this.rtbAssigned = new System.Windows.Forms.RichTextBox();
            this.rtbContact = new System.Windows.Forms.RichTextBox();
            this.rtbRelateTo = new System.Windows.Forms.RichTextBox();
            this.btnSearchUser = new System.Windows.Forms.Button();
            this.btnSearchContact = new System.Windows.Forms.Button();
            this.btnSearchRelation = new System.Windows.Forms.Button();
            this.cbParentType = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // lblSubject
            // 
            this.lblSubject.AutoSize = true;
            this.lblSubject.Location = new System.Drawing.Point(22, 15);
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.Size = new System.Drawing.Size(45, 13);
            this.lblSubject.TabIndex = 0;
            this.lblSubject.Text = "predmet";
            // 
            // txtSubject
            // 
            this.txtSubject.Location = new System.Drawing.Point(130, 12);
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.Size = new System.Drawing.Size(180, 20);
            this.txtSubject.TabIndex = 1;
            // 
            // lblStartDate
            // 
            this.lblStartDate.AutoSize = true;
            this.lblStartDate.Location = new System.Drawing.Point(22, 43);
            this.lblStartDate.Name = "lblStartDate";
            this.lblStartDate.Size = new System.Drawing.Size(86, 13);
            this.lblStartDate.TabIndex = 2;
            this.lblStartDate.Text = "pocatecni datum";
            // 
            // dtpStartDate
            // 
            this.dtpStartDate.Location = new System.Drawing.Point(130, 41);
            this.dtpStartDate.Name = "dtpStartDate";
            this.dtpStartDate.Size = new System.Drawing.Size(180, 20);
            this.dtpStartDate.TabIndex = 3;
            // 
            // lblDueDate
            // 
            this.lblDueDate.AutoSize = true;
            this.lblDueDate.Location = new System.Drawing.Point(22, 74);
            this.lblDueDate.Name = "lblDueDate";
            this.lblDueDate.Size = new System.Drawing.Size(72, 13);
            this.lblDueDate.TabIndex = 4;
            this.lblDueDate.Text = "udelat do dne";
            // 
            // dtpDueDate
            // 
            this.dtpDueDate.Location = new System.Drawing.Point(130, 70);
            this.dtpDueDate.Name = "dtpDueDate";
            this.dtpDueDate.Size = new System.Drawing.Size(180, 20);
            this.dtpDueDate.TabIndex = 5;
            // 
            // lblPriority
            // 
            this.lblPriority.AutoSize = true;
            this.lblPriority.Location = new System.Drawing.Point(22, 102);
            this.lblPriority.Name = "lblPriority";
            this.lblPriority.Size = new System.Drawing.Size(38, 13);
            this.lblPriority.TabIndex = 6;
            this.lblPriority.Text = "priorita";
            // 
            // cbPriority
            // 
            this.cbPriority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPriority.FormattingEnabled = true;
            this.cbPriority.Location = new System.Drawing.Point(130, 99);
            this.cbPriority.Name = "cbPriority";
            this.cbPriority.Size = new System.Drawing.Size(180, 21);
            this.cbPriority.TabIndex = 7;
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(22, 132);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(32, 13);
            this.lblDescription.TabIndex = 8;
            this.lblDescription.Text = "popis";
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(130, 129);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(562, 125);
            this.txtDescription.TabIndex = 9;
            // 
            // lblState
            // 
            this.lblState.AutoSize = true;
            this.lblState.Location = new System.Drawing.Point(316, 15);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(27, 13);
            this.lblState.TabIndex = 10;
            this.lblState.Text = "stav";
            // 
            // cbState
            // 
            this.cbState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbState.FormattingEnabled = true;
            this.cbState.Location = new System.Drawing.Point(414, 11);
            this.cbState.Name = "cbState";
            this.cbState.Size = new System.Drawing.Size(121, 21);
            this.cbState.TabIndex = 11;
            // 
            // lblRelatedTo
            // 
            this.lblRelatedTo.AutoSize = true;
            this.lblRelatedTo.Location = new System.Drawing.Point(316, 43);
            this.lblRelatedTo.Name = "lblRelatedTo";
            this.lblRelatedTo.Size = new System.Drawing.Size(65, 13);
            this.lblRelatedTo.TabIndex = 12;
            this.lblRelatedTo.Text = "tyka se firmy";
            // 
            // lblContactName
            // 
            this.lblContactName.AutoSize = true;
            this.lblContactName.Location = new System.Drawing.Point(316, 74);
            this.lblContactName.Name = "lblContactName";
            this.lblContactName.Size = new System.Drawing.Size(82, 13);
            this.lblContactName.TabIndex = 13;
            this.lblContactName.Text = "kontaktni jmeno";
            // 
            // btnCreateTask
            // 
            this.btnCreateTask.Location = new System.Drawing.Point(466, 260);
            this.btnCreateTask.Name = "btnCreateTask";
            this.btnCreateTask.Size = new System.Drawing.Size(110, 23);
            this.btnCreateTask.TabIndex = 16;
            this.btnCreateTask.Text = "vytvorit";
            this.btnCreateTask.UseVisualStyleBackColor = true;
            this.btnCreateTask.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblAssigned
            // 
            this.lblAssigned.AutoSize = true;
            this.lblAssigned.Location = new System.Drawing.Point(316, 102);
            this.lblAssigned.Name = "lblAssigned";
            this.lblAssigned.Size = new System.Drawing.Size(50, 13);
            this.lblAssigned.TabIndex = 17;
            this.lblAssigned.Text = "prirazeno";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(582, 260);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(110, 23);
            this.btnCancel.TabIndex = 19;
            this.btnCancel.Text = "zrusit";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // attachments
            // 
            this.attachments.BackColor = System.Drawing.SystemColors.Control;
            this.attachments.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.attachments.Location = new System.Drawing.Point(130, 260);
            this.attachments.Name = "attachments";
            this.attachments.Size = new System.Drawing.Size(330, 85);
            this.attachments.TabIndex = 20;
            // 
            // rtbAssigned
            // 
            this.rtbAssigned.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.rtbAssigned.Location = new System.Drawing.Point(414, 99);
            this.rtbAssigned.Multiline = false;
            this.rtbAssigned.Name = "rtbAssigned";
            this.rtbAssigned.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.rtbAssigned.Size = new System.Drawing.Size(278, 22);
            this.rtbAssigned.TabIndex = 25;
            this.rtbAssigned.Text = "";
            this.rtbAssigned.TextChanged += new System.EventHandler(this.rtbAssigned_TextChanged);
            // 
            // rtbContact
            // 
            this.rtbContact.Location = new System.Drawing.Point(414, 67);
            this.rtbContact.Multiline = false;
            this.rtbContact.Name = "rtbContact";
            this.rtbContact.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.rtbContact.Size = new System.Drawing.Size(278, 22);
            this.rtbContact.TabIndex = 26;
            this.rtbContact.Text = "";
            this.rtbContact.TextChanged += new System.EventHandler(this.rtbContact_TextChanged);
            // 
            // rtbRelateTo
            // 
            this.rtbRelateTo.Location = new System.Drawing.Point(542, 40);
            this.rtbRelateTo.Multiline = false;
            this.rtbRelateTo.Name = "rtbRelateTo";
            this.rtbRelateTo.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.rtbRelateTo.Size = new System.Drawing.Size(150, 22);
            this.rtbRelateTo.TabIndex = 27;
            this.rtbRelateTo.Text = "";
            this.rtbRelateTo.TextChanged += new System.EventHandler(this.rtbRelateTo_TextChanged);
            // 
            // btnSearchUser
            // 
            this.btnSearchUser.Image = global::Torratia.Properties.Resources.search_icon;
            this.btnSearchUser.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSearchUser.Location = new System.Drawing.Point(698, 95);
            this.btnSearchUser.Name = "btnSearchUser";
            this.btnSearchUser.Size = new System.Drawing.Size(25, 25);
            this.btnSearchUser.TabIndex = 24;
            this.btnSearchUser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSearchUser.UseVisualStyleBackColor = true;
            this.btnSearchUser.Click += new System.EventHandler(this.btnSearchUser_Click);
            // 
            // btnSearchContact
            // 
            this.btnSearchContact.Image = global::Torratia.Properties.Resources.search_icon;
            this.btnSearchContact.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSearchContact.Location = new System.Drawing.Point(698, 67);
            this.btnSearchContact.Name = "btnSearchContact";
            this.btnSearchContact.Size = new System.Drawing.Size(25, 25);
            this.btnSearchContact.TabIndex = 23;
            this.btnSearchContact.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSearchContact.UseVisualStyleBackColor = true;
            this.btnSearchContact.Click += new System.EventHandler(this.btnSearchContact_Click);
            // 
            // btnSearchRelation
            // 
            this.btnSearchRelation.Image = global::Torratia.Properties.Resources.search_icon;
            this.btnSearchRelation.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSearchRelation.Location = new System.Drawing.Point(698, 39);
            this.btnSearchRelation.Name = "btnSearchRelation";
            this.btnSearchRelation.Size = new System.Drawing.Size(25, 25);
            this.btnSearchRelation.TabIndex = 22;
            this.btnSearchRelation.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSearchRelation.UseVisualStyleBackColor = true;
            this.btnSearchRelation.Click += new System.EventHandler(this.btnSearchRelation_Click);
            // 
            // cbParentType
            // 
            this.cbParentType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbParentType.FormattingEnabled = true;
            this.cbParentType.Location = new System.Drawing.Point(414, 40);
            this.cbParentType.Name = "cbParentType";
            this.cbParentType.Size = new System.Drawing.Size(121, 21);
            this.cbParentType.TabIndex = 28;
            this.cbParentType.SelectedIndexChanged += new System.EventHandler(this.cbParentType_SelectedIndexChanged);
            // 
            // TaskFromEmailWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(742, 363);
            this.Controls.Add(this.cbParentType);
            this.Controls.Add(this.rtbRelateTo);
            this.Controls.Add(this.rtbContact);
            this.Controls.Add(this.rtbAssigned);
            this.Controls.Add(this.btnSearchUser);
            this.Controls.Add(this.btnSearchContact);
            this.Controls.Add(this.btnSearchRelation);
            this.Controls.Add(this.attachments);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblAssigned);
            this.Controls.Add(this.btnCreateTask);
            this.Controls.Add(this.lblContactName);
            this.Controls.Add(this.lblRelatedTo);
            this.Controls.Add(this.cbState);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.cbPriority);
            this.Controls.Add(this.lblPriority);
            this.Controls.Add(this.dtpDueDate);
            this.Controls.Add(this.lblDueDate);
            this.Controls.Add(this.dtpStartDate);
            this.Controls.Add(this.lblStartDate);
            this.Controls.Add(this.txtSubject);
            this.Controls.Add(this.lblSubject);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "TaskFromEmailWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "vytvorit ukol v CRM";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblSubject;
        private System.Windows.Forms.TextBox txtSubject;
        private System.Windows.Forms.Label lblStartDate;
        private System.Windows.Forms.DateTimePicker dtpStartDate;
        private System.Windows.Forms.Label lblDueDate;
        private System.Windows.Forms.DateTimePicker dtpDueDate;
        private System.Windows.Forms.Label lblPriority;
        private System.Windows.Forms.ComboBox cbPriority;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.ComboBox cbState;
        private System.Windows.Forms.Label lblRelatedTo;
        private System.Windows.Forms.Label lblContactName;
        private System.Windows.Forms.Button btnCreateTask;
        private System.Windows.Forms.Label lblAssigned;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TreeView attachments;
        private System.Windows.Forms.Button btnSearchRelation;
        private System.Windows.Forms.Button btnSearchContact;
        private System.Windows.Forms.Button btnSearchUser;
        private System.Windows.Forms.RichTextBox rtbAssigned;
        private System.Windows.Forms.RichTextBox rtbContact;
        private System.Windows.Forms.RichTextBox rtbRelateTo;
        private System.Resources.ResourceManager locRM = new System.Resources.ResourceManager("Torratia.Language.Lang", System.Reflection.Assembly.GetExecutingAssembly());
        private System.Windows.Forms.ComboBox cbParentType;
    }
}
