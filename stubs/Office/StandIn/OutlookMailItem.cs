// Part of the stand-in for Outlook/Office/VSTO (not the real product): an in-memory e-mail.

namespace OfficeStandIn
{
    using System;
    using System.IO;
    using System.Net;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Text.RegularExpressions;
    using Microsoft.Office.Interop.Outlook;

    /// <summary>
    /// An e-mail. The host sets what Outlook would fill in on delivery (SenderName, SenderEmailAddress, Sent, SentOn,
    /// ReceivedTime); <see cref="Send"/> raises Application.ItemSend and, unless cancelled, files the mail in Sent Items.
    /// </summary>
    public class OutlookMailItem : OutlookItem, MailItem
    {
        private static readonly Regex SubjectPrefix = new Regex(@"^\s*(RE|FW|FWD)\s*:\s*", RegexOptions.IgnoreCase);

        private readonly OutlookRecipients recipients;
        private OutlookAddressEntry senderEntry;

        internal OutlookMailItem(OutlookNameSpace session, OutlookFolder parent)
            : base(session, parent, "IPM.Note")
        {
            this.recipients = new OutlookRecipients(this);
        }

        public Recipients Recipients
        {
            get { return this.recipients; }
        }

        /// <summary>The display names of the To recipients, separated by "; "; setting it replaces them.</summary>
        public string To
        {
            get { return this.recipients.NamesOfType((int)OlMailRecipientType.olTo); }
            set { this.recipients.ReplaceOfType((int)OlMailRecipientType.olTo, value); }
        }

        /// <summary>
        /// Outlook makes SenderName, SenderEmailAddress, Sent, SentOn and ReceivedTime read-only,
        /// but here all of them can be set. Changing either sender field drops the cached Sender
        /// entry, so the next read builds a new one.
        /// </summary>
        public string SenderName
        {
            get { return this.GetString("SenderName"); }
            set { this.Set("SenderName", value); this.senderEntry = null; }
        }

        public string SenderEmailAddress
        {
            get { return this.GetString("SenderEmailAddress"); }
            set { this.Set("SenderEmailAddress", value); this.senderEntry = null; }
        }

        /// <summary>The sender's address entry; null while the mail has no sender.</summary>
        public AddressEntry Sender
        {
            // Outlook's Sender can also be assigned; this stub has only a getter.
            get
            {
                if (string.IsNullOrEmpty(this.SenderName) && string.IsNullOrEmpty(this.SenderEmailAddress))
                {
                    return null;
                }

                if (this.senderEntry == null)
                {
                    this.senderEntry = new OutlookAddressEntry(this.Session, this.SenderName, this.SenderEmailAddress);
                }

                return this.senderEntry;
            }
        }

        public bool Sent
        {
            get { return this.Get("Sent", false); }
            set { this.Set("Sent", value); }
        }

        public DateTime SentOn
        {
            get { return this.Get("SentOn", NoDate); }
            set { this.Set("SentOn", value); }
        }

        public DateTime ReceivedTime
        {
            get { return this.Get("ReceivedTime", NoDate); }
            set { this.Set("ReceivedTime", value); }
        }

        /// <summary>Follow-up flag dates; 4501-01-01 when the mail is not flagged.</summary>
        public DateTime TaskDueDate
        {
            get { return this.Get("TaskDueDate", NoDate); }
            set { this.Set("TaskDueDate", value); }
        }

        public DateTime TaskStartDate
        {
            get { return this.Get("TaskStartDate", NoDate); }
            set { this.Set("TaskStartDate", value); }
        }

        /// <summary>The subject without RE:/FW: prefixes, unless the host set a topic.</summary>
        public string ConversationTopic
        {
            get
            {
                string topic = this.Get<string>("ConversationTopic", null);
                if (topic != null)
                {
                    return topic;
                }

                string subject = this.Subject;
                while (SubjectPrefix.IsMatch(subject))
                {
                    subject = SubjectPrefix.Replace(subject, string.Empty, 1);
                }

                return subject;
            }

            // In Outlook ConversationTopic is read-only; this setter replaces the topic that would
            // otherwise come from the subject.
            set
            {
                this.Set("ConversationTopic", value);
            }
        }

        /// <summary>The HTML body: the one the host set, else the plain body in a minimal HTML page.</summary>
        public string HTMLBody
        {
            get
            {
                string html = this.Get<string>("HTMLBody", null);
                if (html != null)
                {
                    return html;
                }

                return "<html><body>" + WebUtility.HtmlEncode(this.Body).Replace("\r\n", "\n").Replace("\n", "<br>\r\n") + "</body></html>";
            }

            // In Outlook, setting HTMLBody also changes Body. Here only the HTML is stored, and
            // Body keeps its old text.
            set
            {
                this.Set("HTMLBody", value);
            }
        }

        /// <summary>The plain body as RTF (a byte[]).</summary>
        public dynamic RTFBody
        {
            // Outlook's RTFBody can also be set. Here it is read-only and is always rebuilt from
            // Body, so an HTML body set by the host does not show in it.
            get { return ToRtf(this.Body); }
        }

        internal override OlDefaultFolders DefaultFolderKind
        {
            get { return OlDefaultFolders.olFolderDrafts; }
        }

        /// <summary>Writes the mail as a text file (headers, blank line, body); the Type argument is not used.</summary>
        public void SaveAs(string Path, [Optional] object Type)
        {
            // Outlook writes a .msg file when Type is omitted; this stub always writes plain text,
            // whatever the file extension.
            try
            {
                File.WriteAllText(Path, this.ToMessageText(), Encoding.UTF8);
            }
            catch (IOException e)
            {
                throw OutlookErrors.Error("Cannot save the file " + Path + ": " + e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                throw OutlookErrors.Error("Cannot save the file " + Path + ": " + e.Message);
            }
        }

        /// <summary>
        /// Sends the mail: raises Application.ItemSend; unless a handler cancels, the mail becomes sent (Sent, SentOn,
        /// ReceivedTime, the current user as sender) and is saved into Sent Items (ItemAdd there).
        /// </summary>
        public void Send()
        {
            // Outlook also refuses unresolved recipients, and it queues the mail in the Outbox,
            // after which the sent object can no longer be used. Here any recipient passes,
            // nothing is transmitted, and this same object is filed straight into Sent Items.
            if (this.recipients.Count == 0)
            {
                throw OutlookErrors.Error("There must be at least one name or contact group in the To, Cc, or Bcc box.");
            }

            if (this.Session.Application.RaiseItemSend(this))
            {
                return;
            }

            this.Session.Application.CloseInspectorsOf(this);
            lock (this.Session.SyncRoot)
            {
                if (this.EntryID != null && this.Parent != null)
                {
                    this.Parent.Detach(this);
                }

                this.EntryID = null;
                this.Parent = this.Session.DefaultFolder(OlDefaultFolders.olFolderSentMail);
            }

            DateTime now = OutlookNameSpace.Now();
            Recipient user = this.Session.CurrentUser;
            if (string.IsNullOrEmpty(this.SenderEmailAddress))
            {
                this.SenderName = user.Name;
                this.SenderEmailAddress = user.Address;
            }

            this.Sent = true;
            this.SentOn = now;
            this.ReceivedTime = now;
            this.Save();
        }

        internal string ToMessageText()
        {
            StringBuilder text = new StringBuilder();
            text.Append("From: ").Append(this.SenderName).Append(" <").Append(this.SenderEmailAddress).Append(">\r\n");
            text.Append("To: ").Append(this.To).Append("\r\n");
            string cc = this.recipients.NamesOfType((int)OlMailRecipientType.olCC);
            if (cc.Length > 0)
            {
                text.Append("Cc: ").Append(cc).Append("\r\n");
            }

            text.Append("Subject: ").Append(this.Subject).Append("\r\n");
            if (this.SentOn != NoDate)
            {
                text.Append("Date: ").Append(this.SentOn.ToString("R")).Append("\r\n");
            }

            text.Append("\r\n").Append(this.Body);
            return text.ToString();
        }

        private static byte[] ToRtf(string body)
        {
            StringBuilder rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Calibri;}}\f0\fs22 ");
            foreach (char c in body ?? string.Empty)
            {
                switch (c)
                {
                    case '\\':
                        rtf.Append(@"\\");
                        break;
                    case '{':
                        rtf.Append(@"\{");
                        break;
                    case '}':
                        rtf.Append(@"\}");
                        break;
                    case '\r':
                        break;
                    case '\n':
                        rtf.Append("\\par\r\n");
                        break;
                    default:
                        if (c > 127)
                        {
                            rtf.Append(@"\u").Append((int)(short)c).Append('?');
                        }
                        else
                        {
                            rtf.Append(c);
                        }

                        break;
                }
            }

            rtf.Append('}');
            return Encoding.ASCII.GetBytes(rtf.ToString());
        }
    }
}
