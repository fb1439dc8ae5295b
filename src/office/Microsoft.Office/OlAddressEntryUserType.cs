/*
 * Outlook's address-entry source kinds, with numbers that must match what the COM property
 * returns. The values are grouped by source: 0–5 Exchange, 10–11 Outlook contacts, 20 LDAP, 30
 * SMTP, and 40 other.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System;
    using System.Runtime.InteropServices;

    [TypeLibType(4160), Guid("00062FFF-0000-0000-C000-000000000046")]
    public enum OlAddressEntryUserType
    {
        olExchangeUserAddressEntry = 0,
        olExchangeDistributionListAddressEntry = 1,
        olExchangePublicFolderAddressEntry = 2,
        olExchangeAgentAddressEntry = 3,
        olExchangeOrganizationAddressEntry = 4,
        olExchangeRemoteUserAddressEntry = 5,
        olOutlookContactAddressEntry = 10,
        olOutlookDistributionListAddressEntry = 11,
        olLdapAddressEntry = 20,
        olSmtpAddressEntry = 30,
        olOtherAddressEntry = 40,
    }
}
