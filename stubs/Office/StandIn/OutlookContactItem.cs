// Part of the stand-in for Outlook/Office/VSTO (not the real product): in-memory contacts and tasks.

namespace OfficeStandIn
{
    using System;
    using Microsoft.Office.Interop.Outlook;

    /// <summary>A contact. FullName is made of FirstName and LastName; setting it splits the name (last word = LastName, or "Last, First").</summary>
    public class OutlookContactItem : OutlookItem, ContactItem
    {
        internal OutlookContactItem(OutlookNameSpace session, OutlookFolder parent)
            : base(session, parent, "IPM.Contact")
        {
        }

        public string AssistantName
        {
            get { return this.GetString("AssistantName"); }
            set { this.Set("AssistantName", value); }
        }

        public string AssistantTelephoneNumber
        {
            get { return this.GetString("AssistantTelephoneNumber"); }
            set { this.Set("AssistantTelephoneNumber", value); }
        }

        public string BusinessAddressCity
        {
            get { return this.GetString("BusinessAddressCity"); }
            set { this.Set("BusinessAddressCity", value); }
        }

        public string BusinessAddressCountry
        {
            get { return this.GetString("BusinessAddressCountry"); }
            set { this.Set("BusinessAddressCountry", value); }
        }

        public string BusinessAddressPostalCode
        {
            get { return this.GetString("BusinessAddressPostalCode"); }
            set { this.Set("BusinessAddressPostalCode", value); }
        }

        public string BusinessAddressState
        {
            get { return this.GetString("BusinessAddressState"); }
            set { this.Set("BusinessAddressState", value); }
        }

        public string BusinessAddressStreet
        {
            get { return this.GetString("BusinessAddressStreet"); }
            set { this.Set("BusinessAddressStreet", value); }
        }

        public string BusinessFaxNumber
        {
            get { return this.GetString("BusinessFaxNumber"); }
            set { this.Set("BusinessFaxNumber", value); }
        }

        public string BusinessHomePage
        {
            get { return this.GetString("BusinessHomePage"); }
            set { this.Set("BusinessHomePage", value); }
        }

        public string BusinessTelephoneNumber
        {
            get { return this.GetString("BusinessTelephoneNumber"); }
            set { this.Set("BusinessTelephoneNumber", value); }
        }

        public string CompanyName
        {
            get { return this.GetString("CompanyName"); }
            set { this.Set("CompanyName", value); }
        }

        public string Department
        {
            get { return this.GetString("Department"); }
            set { this.Set("Department", value); }
        }

        public string Email1Address
        {
            get { return this.GetString("Email1Address"); }
            set { this.Set("Email1Address", value); }
        }

        public string Email2Address
        {
            get { return this.GetString("Email2Address"); }
            set { this.Set("Email2Address", value); }
        }

        public string HomeAddressCity
        {
            get { return this.GetString("HomeAddressCity"); }
            set { this.Set("HomeAddressCity", value); }
        }

        public string HomeAddressCountry
        {
            get { return this.GetString("HomeAddressCountry"); }
            set { this.Set("HomeAddressCountry", value); }
        }

        public string HomeAddressPostalCode
        {
            get { return this.GetString("HomeAddressPostalCode"); }
            set { this.Set("HomeAddressPostalCode", value); }
        }

        public string HomeAddressState
        {
            get { return this.GetString("HomeAddressState"); }
            set { this.Set("HomeAddressState", value); }
        }

        public string HomeAddressStreet
        {
            get { return this.GetString("HomeAddressStreet"); }
            set { this.Set("HomeAddressStreet", value); }
        }

        public string HomeTelephoneNumber
        {
            get { return this.GetString("HomeTelephoneNumber"); }
            set { this.Set("HomeTelephoneNumber", value); }
        }

        public string JobTitle
        {
            get { return this.GetString("JobTitle"); }
            set { this.Set("JobTitle", value); }
        }

        public string MobileTelephoneNumber
        {
            get { return this.GetString("MobileTelephoneNumber"); }
            set { this.Set("MobileTelephoneNumber", value); }
        }

        public string OtherTelephoneNumber
        {
            get { return this.GetString("OtherTelephoneNumber"); }
            set { this.Set("OtherTelephoneNumber", value); }
        }

        public string Title
        {
            get { return this.GetString("Title"); }
            set { this.Set("Title", value); }
        }

        public string FirstName
        {
            get { return this.GetString("FirstName"); }
            set { this.Set("FirstName", value); }
        }

        public string LastName
        {
            get { return this.GetString("LastName"); }
            set { this.Set("LastName", value); }
        }

        public string FullName
        {
            get
            {
                // In this stub FullName is only derived, FirstName and LastName joined by one
                // space and trimmed, so it never holds a middle name, title or suffix; in Outlook
                // FullName is a stored property that can include those parts.
                return (this.FirstName + " " + this.LastName).Trim();
            }

            set
            {
                string name = (value ?? string.Empty).Trim();
                int comma = name.IndexOf(',');
                if (comma >= 0)
                {
                    this.LastName = name.Substring(0, comma).Trim();
                    this.FirstName = name.Substring(comma + 1).Trim();
                    return;
                }

                // Without a comma, everything before the last space becomes FirstName. For
                // example, "John Paul Smith" gives FirstName "John Paul" and LastName "Smith".
                // Outlook instead splits a full name into FirstName, MiddleName, LastName, Title
                // and Suffix, and this stub never fills those other parts.
                int space = name.LastIndexOf(' ');
                if (space < 0)
                {
                    this.FirstName = name;
                    this.LastName = string.Empty;
                }
                else
                {
                    this.FirstName = name.Substring(0, space).Trim();
                    this.LastName = name.Substring(space + 1);
                }
            }
        }

        /// <summary>The full name and, on a second line, the company.</summary>
        public string FullNameAndCompany
        {
            get
            {
                string company = this.CompanyName;
                return string.IsNullOrEmpty(company) ? this.FullName : this.FullName + "\r\n" + company;
            }
        }

        /// <summary>4501-01-01 when not set.</summary>
        public DateTime Birthday
        {
            get { return this.Get("Birthday", NoDate); }
            set { this.Set("Birthday", value); }
        }

        internal override OlDefaultFolders DefaultFolderKind
        {
            get { return OlDefaultFolders.olFolderContacts; }
        }
    }

    /// <summary>A task. Dates that are not set are 4501-01-01.</summary>
    public class OutlookTaskItem : OutlookItem, TaskItem
    {
        internal OutlookTaskItem(OutlookNameSpace session, OutlookFolder parent)
            : base(session, parent, "IPM.Task")
        {
        }

        public DateTime StartDate
        {
            get { return this.Get("StartDate", NoDate); }
            set { this.Set("StartDate", value); }
        }

        public DateTime DueDate
        {
            get { return this.Get("DueDate", NoDate); }
            set { this.Set("DueDate", value); }
        }

        public OlTaskStatus Status
        {
            get { return this.Get("Status", OlTaskStatus.olTaskNotStarted); }
            set { this.Set("Status", value); }
        }

        public bool ReminderSet
        {
            get { return this.Get("ReminderSet", false); }
            set { this.Set("ReminderSet", value); }
        }

        public DateTime ReminderTime
        {
            get { return this.Get("ReminderTime", NoDate); }
            set { this.Set("ReminderTime", value); }
        }

        internal override OlDefaultFolders DefaultFolderKind
        {
            get { return OlDefaultFolders.olFolderTasks; }
        }
    }
}
