// Part of the stand-in for Outlook/Office/VSTO (not the real product): in-memory attachments (file contents kept in memory).

namespace OfficeStandIn
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using Microsoft.Office.Interop.Outlook;

    /// <summary>An item's attachments. Add copies the file's bytes (or an item, as text) into the attachment.</summary>
    public class OutlookAttachments : Attachments, IEnumerable<OutlookAttachment>
    {
        private readonly OutlookItem owner;
        private readonly List<OutlookAttachment> list = new List<OutlookAttachment>();

        internal OutlookAttachments(OutlookItem owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get
            {
                lock (this.owner.Session.SyncRoot)
                {
                    return this.list.Count;
                }
            }
        }

        /// <summary>Attaches a file (a path) or an item; Type, Position and DisplayName are optional.</summary>
        public Attachment Add(object Source, [Optional] object Type, [Optional] object Position, [Optional] object DisplayName)
        {
            // Position is never read in this stub, unlike Outlook, where it sets where the
            // attachment appears in a rich-text body.
            OlAttachmentType type = OutlookErrors.IsMissing(Type)
                ? OlAttachmentType.olByValue
                : (OlAttachmentType)Convert.ToInt32(Type, CultureInfo.InvariantCulture);
            string displayName = OutlookErrors.IsMissing(DisplayName) ? null : Convert.ToString(DisplayName, CultureInfo.CurrentCulture);

            string path = Source as string;
            if (path != null)
            {
                byte[] content;
                try
                {
                    content = File.ReadAllBytes(path);
                }
                catch (IOException)
                {
                    throw OutlookErrors.Error("Cannot find this file. Verify the path and file name are correct: " + path);
                }
                catch (UnauthorizedAccessException)
                {
                    throw OutlookErrors.Error("Cannot read this file: " + path);
                }

                return this.AddContent(Path.GetFileName(path), content, type, displayName);
            }

            OutlookItem item = Source as OutlookItem;
            if (item != null)
            {
                OutlookMailItem mail = item as OutlookMailItem;
                // An item is attached as UTF-8 text named after its subject plus ".msg", and the
                // Type argument is replaced by olEmbeddeditem; Outlook instead embeds the item
                // itself as a message.
                string text = mail != null ? mail.ToMessageText() : item.Subject + "\r\n\r\n" + item.Body;
                return this.AddContent(item.Subject + ".msg", Encoding.UTF8.GetBytes(text), OlAttachmentType.olEmbeddeditem, displayName);
            }

            throw OutlookErrors.Error("The attachment source must be a file path or an item.");
        }

        /// <summary>Attaches bytes under a file name (for the host and tests).</summary>
        public OutlookAttachment AddContent(string fileName, byte[] content, OlAttachmentType type = OlAttachmentType.olByValue, string displayName = null)
        {
            OutlookAttachment attachment = new OutlookAttachment(fileName, content, type, displayName ?? fileName);
            lock (this.owner.Session.SyncRoot)
            {
                this.list.Add(attachment);
            }

            this.owner.MarkDirty();
            return attachment;
        }

        public IEnumerator<OutlookAttachment> GetEnumerator()
        {
            lock (this.owner.Session.SyncRoot)
            {
                return ((IEnumerable<OutlookAttachment>)this.list.ToArray()).GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>An attachment: a file name and its bytes.</summary>
    public class OutlookAttachment : Attachment
    {
        private readonly byte[] content;

        internal OutlookAttachment(string fileName, byte[] content, OlAttachmentType type, string displayName)
        {
            this.FileName = fileName ?? string.Empty;
            this.content = content ?? new byte[0];
            this.Type = type;
            this.DisplayName = displayName ?? this.FileName;
        }

        public string DisplayName { get; set; }

        public string FileName { get; private set; }

        public OlAttachmentType Type { get; private set; }

        /// <summary>A copy of the attached bytes.</summary>
        public byte[] GetContent()
        {
            return (byte[])this.content.Clone();
        }

        /// <summary>Writes the attached bytes to that file.</summary>
        public void SaveAsFile(string Path)
        {
            try
            {
                File.WriteAllBytes(Path, this.content);
            }
            catch (IOException e)
            {
                throw OutlookErrors.Error("Cannot save the attachment to " + Path + ": " + e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                throw OutlookErrors.Error("Cannot save the attachment to " + Path + ": " + e.Message);
            }
        }

        public override string ToString()
        {
            return this.FileName;
        }
    }
}
