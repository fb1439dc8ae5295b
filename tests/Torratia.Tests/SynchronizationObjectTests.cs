/*
 * Checks the decisions SynchronizationObject derives from two modification times, the ids it knows
 * and its deletion flags. Most tests build objects through Create, so that cases differ only in
 * how many seconds the Outlook time lies after the CRM time, the time difference given to the
 * constructor, and the flags set afterwards. Each test then asserts which of the copy, update and
 * delete properties are set.
 */
using System;
using Xunit;

namespace Torratia.Tests
{
    /// <summary>
    /// The rules of SynchronizationObject: which side wins, deletions on either side, the time difference.
    /// </summary>
    public class SynchronizationObjectTests
    {
        /// <summary>
        /// A fixed UTC instant, so the outcomes do not depend on when the tests run. The Outlook
        /// side gets the same instant converted to local time.
        /// </summary>
        private static readonly DateTime CrmTimeUtc = new DateTime(2026, 3, 1, 10, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Both ids are set, so the record counts as known on both sides. The CRM time stays in
        /// UTC, and the Outlook time is that instant in local time plus outlookSecondsAfterCrm.
        /// Positive values make Outlook the later side, and negative values make the CRM the later
        /// side.
        /// </summary>
        private static SynchronizationObject Create(double outlookSecondsAfterCrm, double timeDifference = 0)
        {
            return new SynchronizationObject(timeDifference)
            {
                OutlookId = "outlook-entry",
                CrmIdAsText = "0f8fad5b-d9cb-469f-a165-70867728950e",
                LastModifiedInCrm = CrmTimeUtc,
                LastModifiedInOutlook = CrmTimeUtc.ToLocalTime().AddSeconds(outlookSecondsAfterCrm)
            };
        }

        [Fact]
        public void TheNewerSideWins()
        {
            // Outlook is 30 s later, so the change goes to the CRM as an update of the existing
            // record and nothing comes back.
            SynchronizationObject outlookNewer = Create(30);
            Assert.True(outlookNewer.CopyToCRM);
            Assert.True(outlookNewer.UpdateInCRM);
            Assert.False(outlookNewer.CopyToOutlook);

            SynchronizationObject crmNewer = Create(-30);
            Assert.True(crmNewer.CopyToOutlook);
            Assert.True(crmNewer.UpdateInOutlook);
            Assert.False(crmNewer.CopyToCRM);
        }

        [Fact]
        public void ARecordKnownOnOneSideOnlyGoesToTheOther()
        {
            // Only the Outlook id and time are set, so there is no CRM record to update: CopyToCRM
            // is true but UpdateInCRM is false.
            SynchronizationObject onlyInOutlook = new SynchronizationObject(0) { OutlookId = "x", LastModifiedInOutlook = DateTime.Now };
            Assert.True(onlyInOutlook.CopyToCRM);
            Assert.False(onlyInOutlook.UpdateInCRM);
            Assert.False(onlyInOutlook.CopyToOutlook);

            SynchronizationObject onlyInCrm = new SynchronizationObject(0) { CrmId = Guid.NewGuid(), LastModifiedInCrm = CrmTimeUtc };
            Assert.True(onlyInCrm.CopyToOutlook);
            Assert.False(onlyInCrm.UpdateInOutlook);
            Assert.False(onlyInCrm.CopyToCRM);
        }

        [Fact]
        public void AnUpdateJustMadeIsNotCopiedBack()
        {
            SynchronizationObject outlookNewer = Create(30);
            // With this flag set, CopyToCRM is false even though Outlook is still 30 s newer.
            outlookNewer.UpdatedInOutlook = true;
            Assert.False(outlookNewer.CopyToCRM);

            SynchronizationObject crmNewer = Create(-30);
            crmNewer.UpdatedInCRM = true;
            Assert.False(crmNewer.CopyToOutlook);
        }

        [Fact]
        public void DeletedOnOneSideIsDeletedOnTheOtherUnlessTheOtherIsNewer()
        {
            // Outlook is both the deleted side and the newer one, so the deletion reaches the CRM
            // and no copy is made in either direction.
            SynchronizationObject deletedInOutlook = Create(30);
            deletedInOutlook.IsDeletedInOutlook = true;
            Assert.True(deletedInOutlook.DeleteInCRM);
            Assert.False(deletedInOutlook.CopyToCRM);
            Assert.False(deletedInOutlook.CopyToOutlook);

            // The CRM time is 30 s after the Outlook time, so the deletion in Outlook does not
            // remove the CRM record.
            SynchronizationObject changedInCrmAfterDelete = Create(-30);
            changedInCrmAfterDelete.IsDeletedInOutlook = true;
            Assert.False(changedInCrmAfterDelete.DeleteInCRM);

            SynchronizationObject deletedInCrm = Create(-30);
            deletedInCrm.IsDeletedInCrm = true;
            Assert.True(deletedInCrm.DeleteInOutlook);
            Assert.False(deletedInCrm.CopyToOutlook);
            Assert.False(deletedInCrm.CopyToCRM);

            SynchronizationObject changedInOutlookAfterDelete = Create(30);
            changedInOutlookAfterDelete.IsDeletedInCrm = true;
            Assert.False(changedInOutlookAfterDelete.DeleteInOutlook);
        }

        [Fact]
        public void TheTimeDifferenceShiftsTheOutlookTime()
        {
            // Outlook is 30 s behind, but a difference of 60 moves the Outlook time past the CRM
            // time, so Outlook wins. With -60, a 30 s lead becomes a lag, so the CRM wins.
            SynchronizationObject shifted = Create(-30, 60);
            Assert.True(shifted.CopyToCRM);
            Assert.False(shifted.CopyToOutlook);

            SynchronizationObject shiftedBack = Create(30, -60);
            Assert.True(shiftedBack.CopyToOutlook);
            Assert.False(shiftedBack.CopyToCRM);
        }
    }
}
