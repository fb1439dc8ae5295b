namespace Torratia
{
    /// <summary>
    /// A CRM contact found in ContactConnectWindow. The properties are named as the CRM fields: the window fills them by reflection.
    /// </summary>
    public class ContactDetails
    {
        public string id { get; set; }
        public string salutation { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
        public string department { get; set; }
        public string title { get; set; }
        public string primary_address_street { get; set; }
        public string primary_address_city { get; set; }
        public string primary_address_state { get; set; }
        public string primary_address_postalcode { get; set; }
        public string primary_address_country { get; set; }
        public string phone_mobile { get; set; }
        public string phone_work { get; set; }
        public string email1 { get; set; }
        public string email2 { get; set; }
        public string email3 { get; set; }
    }
}
