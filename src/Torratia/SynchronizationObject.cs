/*
 * Pairs one Outlook item with one CRM record for a synchronization run and decides from their ids,
 * deletion flags and last-modified times whether to copy or delete, and in which direction. The
 * text setters parse CRM strings into CrmId and LastModifiedInCrm. Every time-based decision goes
 * through GetLastModifiedDifference, where a positive result means the Outlook side is newer and a
 * negative one the CRM side. The UpdatedInCRM and UpdatedInOutlook flags, set from outside, stop
 * the item from being copied straight back the other way.
 */
using System;
using Torratia.Properties;

namespace Torratia
{
    public class SynchronizationObject
    {
        private String _crmIdAsText;
        private String _lastModifiedInCrmAsText;

        /// <summary>
        /// timeDifference is a number of seconds that is added to the Outlook time before the two
        /// sides are compared.
        /// </summary>
        public SynchronizationObject(double timeDifference)
        {
            this.TimeDifference = timeDifference;
        }

        /// <summary>
        /// The entryId of outlook
        /// </summary>
        public String OutlookId { get; set; }

        /// <summary>
        /// Flag if was deleted in outlook.
        /// </summary>
        public Boolean? IsDeletedInOutlook { get; set; }

        /// <summary>
        /// The id of crm
        /// </summary>
        public Guid? CrmId { get; set; }
        /// <summary>
        /// The id of crm as a text
        /// </summary>
        public String CrmIdAsText 
        { 
            get
            { 
                return _crmIdAsText; 
            }
            set
            {
                _crmIdAsText = value; 
                // Null or empty text leaves CrmId as it was; text that is not a GUID makes new
                // Guid throw FormatException after the text has already been stored.
                if (!String.IsNullOrEmpty(_crmIdAsText)) 
                { 
                    this.CrmId = new Guid(_crmIdAsText); 
                } 
            }
        }
        
        /// <summary>
        /// Flag if was deleted in crm.
        /// </summary>
        public Boolean? IsDeletedInCrm { get; set; }

        /// <summary>
        /// Returns true, if the modification in outlook is the newer one.
        /// </summary>
        public Boolean CopyToCRM
        {
            get
            {
                // True when neither side is marked deleted (null counts as not deleted) and either
                // Outlook is strictly newer or only Outlook has a time. Example: Outlook 10:00:30
                // after the shift against CRM 10:00:00 local gives 30 seconds, so true; equal
                // times give 0, so neither direction copies.
                if (!UpdatedInOutlook)//zabrani updatu z crm pokud byl v outlooku updatovan, jedna se o update zpetny z outlooku - dulezite 
                {
                    if (!IsDeletedInCrm.HasValue || (IsDeletedInCrm.HasValue && !IsDeletedInCrm.Value))
                    {
                        if (!IsDeletedInOutlook.HasValue || (IsDeletedInOutlook.HasValue && !IsDeletedInOutlook.Value))
                        {
                            if (LastModifiedInCrm.HasValue && LastModifiedInOutlook.HasValue && (GetLastModifiedDifference() > 0))
                            {
                                return true;
                            }
                            else if (!LastModifiedInCrm.HasValue && LastModifiedInOutlook.HasValue)
                            {
                                return true;
                            }
                        }
                    }
                }

                return false;
            }
        }
        
        /// <summary>
        /// Returns true, if the modification in crm is the newer one.
        /// </summary>
        public Boolean CopyToOutlook
        {
            get
            {
                if (!UpdatedInCRM)//zabrani updatu v outlooku pokud byl v crm updatovan, jedna se o update zpetny z crm
                {
                    if (!IsDeletedInCrm.HasValue || (IsDeletedInCrm.HasValue && !IsDeletedInCrm.Value))
                    {
                        if (!IsDeletedInOutlook.HasValue || (IsDeletedInOutlook.HasValue && !IsDeletedInOutlook.Value))
                        {
                            // Mirror of CopyToCRM: CRM must be strictly newer, or be the only side
                            // with a time.
                            if (LastModifiedInCrm.HasValue && LastModifiedInOutlook.HasValue && (GetLastModifiedDifference() < 0))
                            {
                                return true;
                            }
                            else if (LastModifiedInCrm.HasValue && !LastModifiedInOutlook.HasValue)
                            {
                                return true;
                            }
                        }
                    }
                }

                return false;
            }
        }

        public Boolean CreatedInCrm { get; set; }
        public Boolean UpdatedInCRM { get; set; }

        public Boolean UpdateInCRM { get { return (this.CrmId.HasValue && this.CopyToCRM); } }

        public Boolean CreatedInOutlook { get; set; }
        public Boolean UpdatedInOutlook { get; set; }

        public Boolean UpdateInOutlook { get { return (!String.IsNullOrEmpty(this.OutlookId) && this.CopyToOutlook); } }

        public Boolean ReplaceInOutlook
        {
            get
            {
                // Combines the user setting rbMfromCRM with CopyToCRM, so it is false whenever the
                // Outlook change is not the newer one.
                return (GUI.Default.rbMfromCRM && this.CrmId.HasValue && this.CopyToCRM);
            }
        }

        public Boolean DeleteInCRM
        {
            get
            {
                // Deletes in CRM only if the CRM record has no time or the Outlook side is newer;
                // if CRM was changed after the Outlook modification, the difference is negative
                // and the deletion is not carried over.
                if (this.IsDeletedInOutlook.HasValue && this.IsDeletedInOutlook.Value && this.CrmId.HasValue 
                    && (!this.LastModifiedInCrm.HasValue || (this.LastModifiedInCrm.HasValue && this.LastModifiedInOutlook.HasValue
                    && (GetLastModifiedDifference() > 0))))
                {
                    return true;
                }

                return false;
            }
        }

        public Boolean DeleteInOutlook
        {
            get
            {
                // Mirror of DeleteInCRM: the Outlook item must have an OutlookId, and either it
                // has no time or CRM is newer.
                if (this.IsDeletedInCrm.HasValue && this.IsDeletedInCrm.Value && !String.IsNullOrEmpty(this.OutlookId) && 
                    (!this.LastModifiedInOutlook.HasValue || (this.LastModifiedInCrm.HasValue && this.LastModifiedInOutlook.HasValue
                    && (GetLastModifiedDifference() < 0))))
                {
                    return true;
                }

                return false;
            }
        }


        /// <summary>
        /// Returns the last modified timestamp for crm.
        /// </summary>
        public DateTime? LastModifiedInCrm { get; set; }
        public String LastModifiedInCrmAsText 
        { 
            get 
            { 
                return _lastModifiedInCrmAsText; 
            }
            set
            {
                _lastModifiedInCrmAsText = value;
                // The raw text is kept even when parsing fails, and LastModifiedInCrm then keeps
                // its previous value; TryParse follows the current culture.
                if (!String.IsNullOrEmpty(_lastModifiedInCrmAsText))
                {
                    DateTime parsedValue = DateTime.MinValue;
                    if (DateTime.TryParse(_lastModifiedInCrmAsText, out parsedValue))
                    {
                        this.LastModifiedInCrm = parsedValue;
                    }
                }

            }
        }

        /// <summary>
        /// Returns the last modified timestamp for outlook.
        /// </summary>
        public DateTime? LastModifiedInOutlook { get; set; }

        public double TimeDifference { get; set; }

        private double GetLastModifiedDifference()
        {
            if (this.LastModifiedInCrm.HasValue && this.LastModifiedInOutlook.HasValue)
            {
                // A CRM value parsed without an offset has Unspecified kind, which ToLocalTime
                // treats as UTC. Example: Outlook 14:00:00 plus a TimeDifference of 3600 gives
                // 15:00:00; CRM 13:00:00 on a UTC+2 machine becomes 15:00:00 local; the result is
                // 0.
                return (this.LastModifiedInOutlook.Value.AddSeconds(TimeDifference) - this.LastModifiedInCrm.Value.ToLocalTime()).TotalSeconds;
            }
            else if (this.LastModifiedInCrm.HasValue && !this.LastModifiedInOutlook.HasValue)
            {
                // With only one side timed, a fixed -1 or 1 keeps the sign rules of the Copy and
                // Delete properties working.
                return -1.0;
            }
            else if (!this.LastModifiedInCrm.HasValue && this.LastModifiedInOutlook.HasValue)
            {
                return 1.0;
            }

            // With neither time set, 0 means neither side counts as newer.
            return 0;           
        }
    }
}
