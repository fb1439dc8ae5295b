/*
 * Lets the user search CRM contacts by first and last name and link one of them to an Outlook
 * contact by storing its CRM id in the contact's CRMID user property. A search connects to the CRM
 * singleton, queries the Contacts module with LIKE filters, copies each returned name/value pair
 * onto a ContactDetails by reflection, and then logs out. Results are kept in the contacts list
 * and shown in lviewContacts in the same order, so a list-view index picks the matching
 * ContactDetails for both the preview box and the link. The contact to link comes from SetContact
 * if it was called, otherwise from the item open in Outlook's active inspector. Captions come from
 * the Torratia.Language.Lang resources for the culture passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torratia.cz.crmserver;
using log4net;
using Microsoft.Office.Interop.Outlook;
using System.Reflection;

namespace Torratia
{
    /// <summary>
    /// Formulář Okno pro propojení kontaktu z Outlooku s kontaktem z CRM.
    /// </summary>
    public class ContactConnectWindow : Form
    {
        /// <summary>
        /// Search results, kept parallel to lviewContacts items: entry i of this list backs
        /// list-view item i. Both are cleared together at the start of each search.
        /// </summary>
        private List<ContactDetails> contacts;

        private static readonly ILog Log = LogManager.GetLogger(typeof(ContactConnectWindow));

        // Pro jazykové překlady
        private System.Resources.ResourceManager locRM = new System.Resources.ResourceManager("Torratia.Language.Lang", System.Reflection.Assembly.GetExecutingAssembly());

        /// <summary>
        /// Culture used for every resource lookup in this window; it is set once in the
        /// constructor.
        /// </summary>
        private System.Globalization.CultureInfo cul;

        /// <summary>
        /// Outlook kontakt, který se propojuje s kontaktem z CRM.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.ContactItem connectContact;

        // Konstruktor
        public ContactConnectWindow(System.Globalization.CultureInfo culture)
        {
            // Must run before ActualizeElementsName, because that method writes to the labels and
            // buttons created here.
            InitializeComponent();
            contacts = new List<ContactDetails>();
            // Jazyk formuláře
            cul = culture;

            ActualizeElementsName();

            try
            {
                // A failed lookup of the window title is only logged, and the form still opens.
                Text = locRM.GetString("rib_btn_Kontakt_Connect", cul);
            }
            catch (System.Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Nastavit kontakt, který se připojuje
        /// </summary>
        /// <param name="contact"></param>
        public void SetContact(ContactItem contact)
        {
            // A contact stored here takes precedence over the active inspector when Ok is clicked;
            // while it stays null, btn_Ok_Click falls back to the inspector's current item.
            connectContact = contact;
        }

        /// <summary>
        /// Aktualizace jazyka formuláře
        /// </summary>
        private void ActualizeElementsName()
        {
            // Popisky obrazovky
            try
            {
                // An exception on any lookup skips the remaining assignments, so the controls
                // after it keep their designer text.
                lbDetail.Text = locRM.GetString("lbDetail", cul);
                gbSearchContact.Text = locRM.GetString("gbSearchContact", cul);
                btnSearchContacts.Text = locRM.GetString("btnSearch", cul);
                lbFindName.Text = locRM.GetString("lbFindName", cul);
                lbFindSurname.Text = locRM.GetString("lbFindSurname", cul);

                btn_Ok.Text = locRM.GetString("btn_Propoj", cul);
                btn_Storno.Text = locRM.GetString("btn_Storno", cul);
                lbCrmContacts.Text = locRM.GetString("lbCrmContacts", cul);
            }
            catch (System.Exception err)
            {
                Log.ErrorFormat("Chybi lokalizace popisku.\n {0}", err.Message);
            }

        }


        /// <summary>
        /// Vyhledá kontakty podle zadaného jména a příjmení.
        /// </summary>
        private void btnSearchContacts_Click(object sender, EventArgs e)
        {
            // An empty box leaves String.Empty, which turns that half of the filter into LIKE
            // '%%'.
            string name = String.Empty;
            string surname = String.Empty;

            if (!String.IsNullOrEmpty(tbSearchName.Text))
                name = tbSearchName.Text;

            if (!String.IsNullOrEmpty(tbSearchSurname.Text))
                surname = tbSearchSurname.Text;

            try
            {
                // The search runs only after a successful Connect, and Logout follows it. A failed
                // connect shows a warning and leaves the previous results in place.
                if (SingletonServiceCRM.Instance.Connect())
                { 

                    SearchContacs(name, surname);

                SingletonServiceCRM.Instance.Logout();
                }
                else
                {
                    MessageBox.Show(locRM.GetString("err_connection_fail", cul), locRM.GetString("grp_Kontakty", cul), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Ošetří hodnotu pro vložení do textového literálu dotazu
        /// </summary>
        private static string EscapeQueryValue(string value)
        {
            // Doubles backslashes and single quotes so the value stays inside the quoted literal.
            // For example, O'Neil becomes O''Neil and a\b becomes a\\b. Null is treated as an
            // empty string.
            return (value ?? String.Empty).Replace("\\", "\\\\").Replace("'", "''");
        }


        /// <summary>
        /// Najdi kontakty odpovídající dotazu
        /// </summary>
        /// <param name="name">jmeno</param>
        /// <param name="surname">prijmeni</param>
        private void SearchContacs(string name, string surname)
        {
            // Both the list and the view are emptied first, so their indices stay aligned and a
            // failed request leaves both empty.
            contacts.Clear();
            lviewContacts.Clear();
            lviewContacts.Update();

            System.Text.StringBuilder queryExpresion = new System.Text.StringBuilder();

            // Určíme co s kontaktem chceme hledat
            queryExpresion.AppendFormat("contacts.first_name LIKE '%{0}%' AND contacts.last_name LIKE '%{1}%'", EscapeQueryValue(name), EscapeQueryValue(surname));


            // Sada polí, které chceme získat
            string[] SelectedFields =
            {
                "id",
                "salutation",
                "first_name",
                "last_name",
                "department",
                "title",
                "primary_address_street",
                "primary_address_city",
                "primary_address_state",
                "primary_address_postalcode",
                "primary_address_country",
                "phone_mobile",
                "phone_work",
                "email1",
                "email2",
                "email3"
            };

            // An empty array, so no linked records are requested with the contacts.
            cz.crmserver.link_name_to_fields_array[] linkname = new cz.crmserver.link_name_to_fields_array[0];

            cz.crmserver.get_entry_list_result_version2 resultEntryList;

            // Hledej kontakty odpovísající dotazu ve filtru
            try
            {
                // Any exception from the request is logged and shown as a connection warning, and
                // the method returns with an empty result list.
                resultEntryList = SingletonServiceCRM.Instance.GetEntryList(
                     Torratia.Properties.Settings.Default.SugarSessionID, ModuleType.Contacts.ToString(), queryExpresion.ToString(),
                     String.Empty, 0, SelectedFields, linkname, int.MaxValue, 0, false);
            }
            catch (System.Exception ex)
            {
                Log.Error(ex);
                MessageBox.Show(locRM.GetString("err_connection_fail", cul), locRM.GetString("grp_Kontakty", cul), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Only the fields named in SelectedFields are expected back, and each is matched to a
            // ContactDetails property by name.
            if (resultEntryList.entry_list.Length != 0)
            {
                for (int iEntryList = 0; iEntryList < resultEntryList.entry_list.Length; iEntryList++)
                {
                    ContactDetails oContactDetail = new ContactDetails();

                    // Naplň detail kontaktu daty vráceného kontaktu z CRM
                    System.Type contactDetailType = oContactDetail.GetType();

                    // A pair named, for example, email1 is written to the email1 property. Names
                    // with no matching public property are skipped, and values are assigned as
                    // returned, without conversion.
                    for (int nameValue = 0; nameValue < resultEntryList.entry_list[iEntryList].name_value_list.Length; nameValue++)
                    {
                        PropertyInfo info = contactDetailType.GetProperty(resultEntryList.entry_list[iEntryList].name_value_list[nameValue].name);
                        if (info != null) // existuje vlastnost odpovídající attr tagu vráceného kontaktu
                        {
                            info.SetValue(oContactDetail, resultEntryList.entry_list[iEntryList].name_value_list[nameValue].value, null);
                        }
                    }

                    // Adding to contacts and to the view in the same iteration keeps the two
                    // collections index-aligned.
                    contacts.Add(oContactDetail);
                    // The list text is the salutation joined directly to the first name, then a
                    // space and the last name.
                    lviewContacts.Items.Add($"{oContactDetail.salutation + oContactDetail.first_name} {oContactDetail.last_name}");
                }
                lviewContacts.Update();
            }
        }

        /// <summary>
        /// Handler na výběr kontaktu v listview pro náhled kliknut
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lviewContacts_SelectedIndexChanged(object sender, EventArgs e)
        {
            // MultiSelect is off in the designer, so index 0 is the only possible selection. When
            // the selection is cleared the count is 0 and the preview is left unchanged.
            if (lviewContacts.SelectedIndices.Count > 0)
            {
                PreviewSelectedContact(lviewContacts.SelectedIndices[0]);
            }
        }

        /// <summary>
        /// Předvolej kontakt
        /// </summary>
        /// <param name="selectedIndex"></param>
        private void PreviewSelectedContact(int selectedIndex)
        {
            // Builds one line per field with the label left-aligned in 25 characters, so the
            // values start after column 26.
            tbContactDetail.Clear();

            if (contacts.Count >= selectedIndex)
            {
                List<string> lines = new List<string>();

                // The name line shows last name before first name, and the salutation appears only
                // when it is non-empty.
                if (string.IsNullOrEmpty(contacts[selectedIndex].salutation))
                {
                    lines.Add($"{locRM.GetString("lbName", cul), -25} {contacts[selectedIndex].last_name} {contacts[selectedIndex].first_name}");
                }
                else
                {
                    lines.Add($"{locRM.GetString("lbName", cul), -25} {contacts[selectedIndex].salutation} {contacts[selectedIndex].last_name} {contacts[selectedIndex].first_name}");
                }
                lines.Add($"{locRM.GetString("lbTitle", cul), -25} {contacts[selectedIndex].title}");
                lines.Add($"{locRM.GetString("lbDepartment", cul), -25} {contacts[selectedIndex].department}");
                lines.Add($"{locRM.GetString("lbPrimaryAddr", cul), -25} {contacts[selectedIndex].primary_address_street}");
                if (!string.IsNullOrEmpty(contacts[selectedIndex].primary_address_city))
                {
                    // "".PadLeft(25) is 25 spaces, right-aligned to width 30, so this line and the
                    // country line begin with 30 spaces plus a separator. The city and country
                    // lines are skipped when empty, while every other line is written even with an
                    // empty value.
                    lines.Add($"{"".PadLeft(25), 30} {contacts[selectedIndex].primary_address_city} { contacts[selectedIndex].primary_address_postalcode}");
                }
                if (!string.IsNullOrEmpty(contacts[selectedIndex].primary_address_country))
                {
                    lines.Add($"{"", 30} {contacts[selectedIndex].primary_address_country}");
                }
                lines.Add($"{locRM.GetString("lbPhoneWork", cul), -25} {contacts[selectedIndex].phone_work}");
                lines.Add($"{locRM.GetString("lbMobile", cul), -25} {contacts[selectedIndex].phone_mobile}");
                lines.Add($"{locRM.GetString("lbEmail1", cul), -25} {contacts[selectedIndex].email1}");
                lines.Add($"{locRM.GetString("lbEmail2", cul), -25} {contacts[selectedIndex].email2}");
                lines.Add($"{locRM.GetString("lbEmail3", cul), -25} {contacts[selectedIndex].email3}");

                tbContactDetail.Lines = lines.ToArray();
            }
            // Repaints the box whether or not new lines were set.
            tbContactDetail.Update();
        }

        /// <summary>
        /// Storno
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Storno_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Propojit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Ok_Click(object sender, EventArgs e)
        {
            // Returns without any message when nothing is selected or the selected index has no
            // matching entry in contacts.
            if (lviewContacts.SelectedIndices.Count <= 0)
                return;

            if (contacts.Count() <= lviewContacts.SelectedIndices[0])
                return;

            // pokud bylo okno aktivováno programově přes SwitchToContactWindow z kontaktu
            if (this.connectContact != null)
            {
                ConnectContactItem(connectContact);
                return;
            }

            // pokud je okno vyvoláno tlačítkem v ribbonu z kontaktu v záložce Detail.
            if (ThisAddIn.application.ActiveInspector() != null)
            {
                // An open inspector whose item is not a ContactItem, or no inspector at all, ends
                // the click with no change and no message.
                object currentItem = ThisAddIn.application.ActiveInspector().CurrentItem;
                if (currentItem is ContactItem)
                {
                    // pokud jde o kontakt, tak proveď propojení
                    ConnectContactItem(currentItem as ContactItem);
                }
                return;
            }
        }

        /// <summary>
        /// Reads the selection again from lviewContacts, so it relies on btn_Ok_Click having
        /// already checked that the selected index exists in contacts.
        /// </summary>
        private void ConnectContactItem(ContactItem contactItem)
        {
            try
            {
                // Creates the CRMID text property only when Find returns null, so repeated links
                // overwrite one property instead of adding another.
                if (contactItem.UserProperties.Find("CRMID", true) == null)
                    contactItem.UserProperties.Add("CRMID", OlUserPropertyType.olText, true, Type.Missing);

                contactItem.UserProperties["CRMID"].Value = contacts[lviewContacts.SelectedIndices[0]].id;
                // The item is saved with the new id before SynchronizeContact is called. Any
                // exception from these steps is logged with the item's EntryID and reported with
                // the sConeErr message.
                contactItem.Save();
                SynchronizationProvider.Instance.SynchronizeContact(contactItem);
                MessageBox.Show(locRM.GetString("sConeOk", cul), locRM.GetString("grp_Kontakty", cul), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (System.Exception ex)
            {
                Log.Error($"Error by synchronization contact {contactItem.EntryID}({contactItem.FullNameAndCompany})", ex);
                MessageBox.Show(locRM.GetString("sConeErr", cul), locRM.GetString("grp_Kontakty", cul), MessageBoxButtons.OK, MessageBoxIcon.Information);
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
            // Frees the designer component container only when called from Dispose, not from the
            // finalizer path.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContactConnectWindow));
            this.lviewContacts = new System.Windows.Forms.ListView();
            this.lbFindName = new System.Windows.Forms.Label();
            this.gbSearchContact = new System.Windows.Forms.Label();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.btn_Storno = new System.Windows.Forms.Button();
            this.tbSearchName = new System.Windows.Forms.TextBox();
            this.btn_Ok = new System.Windows.Forms.Button();
            this.lbFindSurname = new System.Windows.Forms.Label();
            this.tbSearchSurname = new System.Windows.Forms.TextBox();
            this.btnSearchContacts = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tbContactDetail = new System.Windows.Forms.TextBox();
            this.lbDetail = new System.Windows.Forms.Label();
            this.lbCrmContacts = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // lviewContacts
            // 
            this.lviewContacts.FullRowSelect = true;
            this.lviewContacts.GridLines = true;
            this.lviewContacts.Location = new System.Drawing.Point(9, 151);
            this.lviewContacts.MultiSelect = false;
            this.lviewContacts.Name = "lviewContacts";
            this.lviewContacts.Size = new System.Drawing.Size(358, 225);
            this.lviewContacts.TabIndex = 93;
            this.lviewContacts.TileSize = new System.Drawing.Size(250, 15);
            this.lviewContacts.UseCompatibleStateImageBehavior = false;
            this.lviewContacts.View = System.Windows.Forms.View.Tile;
            this.lviewContacts.SelectedIndexChanged += new System.EventHandler(this.lviewContacts_SelectedIndexChanged);
            // 
            // lbFindName
            // 
            this.lbFindName.AutoSize = true;
            this.lbFindName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbFindName.Location = new System.Drawing.Point(12, 54);
            this.lbFindName.Name = "lbFindName";
            this.lbFindName.Size = new System.Drawing.Size(47, 15);
            this.lbFindName.TabIndex = 80;
            this.lbFindName.Text = "jmeno";
            // 
            // gbSearchContact
            // 
            this.gbSearchContact.AutoSize = true;
            this.gbSearchContact.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.gbSearchContact.Location = new System.Drawing.Point(38, 24);
            this.gbSearchContact.Name = "gbSearchContact";
            this.gbSearchContact.Size = new System.Drawing.Size(201, 15);
            this.gbSearchContact.TabIndex = 78;
            this.gbSearchContact.Text = "Vyhledat kontakt pro propojeni";
            // 
            // pictureBox7
            // 
            this.pictureBox7.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBox7.Enabled = false;
            this.pictureBox7.Image = global::Torratia.Properties.Resources.Connection;
            this.pictureBox7.Location = new System.Drawing.Point(9, 9);
            this.pictureBox7.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Size = new System.Drawing.Size(26, 30);
            this.pictureBox7.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox7.TabIndex = 77;
            this.pictureBox7.TabStop = false;
            // 
            // btn_Storno
            // 
            this.btn_Storno.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btn_Storno.Location = new System.Drawing.Point(282, 382);
            this.btn_Storno.Name = "btn_Storno";
            this.btn_Storno.Size = new System.Drawing.Size(85, 25);
            this.btn_Storno.TabIndex = 75;
            this.btn_Storno.Text = "&Storno";
            this.btn_Storno.UseVisualStyleBackColor = true;
            this.btn_Storno.Click += new System.EventHandler(this.btn_Storno_Click);
            // 
            // tbSearchName
            // 
            this.tbSearchName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbSearchName.Location = new System.Drawing.Point(102, 53);
            this.tbSearchName.Name = "tbSearchName";
            this.tbSearchName.Size = new System.Drawing.Size(137, 20);
            this.tbSearchName.TabIndex = 73;
            // 
            // btn_Ok
            // 
            this.btn_Ok.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btn_Ok.Location = new System.Drawing.Point(162, 382);
            this.btn_Ok.Name = "btn_Ok";
            this.btn_Ok.Size = new System.Drawing.Size(114, 25);
            this.btn_Ok.TabIndex = 74;
            this.btn_Ok.Text = "Synchronizovat";
            this.btn_Ok.UseVisualStyleBackColor = true;
            this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
            // 
            // lbFindSurname
            // 
            this.lbFindSurname.AutoSize = true;
            this.lbFindSurname.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbFindSurname.Location = new System.Drawing.Point(12, 84);
            this.lbFindSurname.Name = "lbFindSurname";
            this.lbFindSurname.Size = new System.Drawing.Size(60, 15);
            this.lbFindSurname.TabIndex = 95;
            this.lbFindSurname.Text = "prijmeni";
            // 
            // tbSearchSurname
            // 
            this.tbSearchSurname.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbSearchSurname.Location = new System.Drawing.Point(102, 83);
            this.tbSearchSurname.Name = "tbSearchSurname";
            this.tbSearchSurname.Size = new System.Drawing.Size(137, 20);
            this.tbSearchSurname.TabIndex = 94;
            // 
            // btnSearchContacts
            // 
            this.btnSearchContacts.Location = new System.Drawing.Point(292, 50);
            this.btnSearchContacts.Name = "btnSearchContacts";
            this.btnSearchContacts.Size = new System.Drawing.Size(75, 23);
            this.btnSearchContacts.TabIndex = 96;
            this.btnSearchContacts.Text = "hledat";
            this.btnSearchContacts.UseVisualStyleBackColor = true;
            this.btnSearchContacts.Click += new System.EventHandler(this.btnSearchContacts_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBox1.Enabled = false;
            this.pictureBox1.Image = global::Torratia.Properties.Resources.Find;
            this.pictureBox1.Location = new System.Drawing.Point(262, 49);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(27, 24);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 133;
            this.pictureBox1.TabStop = false;
            // 
            // tbContactDetail
            // 
            this.tbContactDetail.BackColor = System.Drawing.SystemColors.Control;
            this.tbContactDetail.Location = new System.Drawing.Point(373, 151);
            this.tbContactDetail.Multiline = true;
            this.tbContactDetail.Name = "tbContactDetail";
            this.tbContactDetail.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.tbContactDetail.Size = new System.Drawing.Size(306, 225);
            this.tbContactDetail.TabIndex = 134;
            // 
            // lbDetail
            // 
            this.lbDetail.AutoSize = true;
            this.lbDetail.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbDetail.Location = new System.Drawing.Point(370, 129);
            this.lbDetail.Name = "lbDetail";
            this.lbDetail.Size = new System.Drawing.Size(93, 15);
            this.lbDetail.TabIndex = 135;
            this.lbDetail.Text = "contact detail";
            // 
            // lbCrmContacts
            // 
            this.lbCrmContacts.AutoSize = true;
            this.lbCrmContacts.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbCrmContacts.Location = new System.Drawing.Point(12, 129);
            this.lbCrmContacts.Name = "lbCrmContacts";
            this.lbCrmContacts.Size = new System.Drawing.Size(135, 15);
            this.lbCrmContacts.TabIndex = 136;
            this.lbCrmContacts.Text = "CRM Contacts";
            // 
            // ContactConnectWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(691, 419);
            this.Controls.Add(this.lbCrmContacts);
            this.Controls.Add(this.lbDetail);
            this.Controls.Add(this.tbContactDetail);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnSearchContacts);
            this.Controls.Add(this.lbFindSurname);
            this.Controls.Add(this.tbSearchSurname);
            this.Controls.Add(this.lviewContacts);
            this.Controls.Add(this.lbFindName);
            this.Controls.Add(this.gbSearchContact);
            this.Controls.Add(this.pictureBox7);
            this.Controls.Add(this.btn_Storno);
            this.Controls.Add(this.tbSearchName);
            this.Controls.Add(this.btn_Ok);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ContactConnectWindow";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Designer-created controls. lviewContacts and tbContactDetail are the two views that the
        /// search and preview code write to.
        /// </summary>
        private ListView lviewContacts;
        private Label lbFindName;
        private Label gbSearchContact;
        private PictureBox pictureBox7;
        private Button btn_Storno;
        private TextBox tbSearchName;
        private Button btn_Ok;
        private Label lbFindSurname;
        private TextBox tbSearchSurname;
        private Button btnSearchContacts;
        private PictureBox pictureBox1;
        private TextBox tbContactDetail;
        private Label lbDetail;
        private Label lbCrmContacts;
    }
}
