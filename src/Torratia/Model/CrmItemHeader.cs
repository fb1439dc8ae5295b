namespace Torratia
{
    /// <summary>
    /// A CRM record chosen in SearchForm: its type, id and the text shown for it.
    /// </summary>
    public class CrmItemHeader
    {
        public CrmItemHeader(EntityType entityType)
        {
            EntityType = entityType;
        }

        public EntityType EntityType { get; private set; }

        public string Id { get; set; }

        public string Value { get; set; }
    }
}
