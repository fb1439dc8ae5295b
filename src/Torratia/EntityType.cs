/*
 * Record kinds the code distinguishes: eleven named kinds, followed by UnknownEntityType for
 * anything else.
 */
namespace Torratia
{
    public enum EntityType
    {
        AccountEntityType,
        BugEntityType,
        CaseEntityType,
        ContactEntityType,
        LeadEntityType,
        OpportunityEntityType,
        ProjectEntityType,
        ProjectTaskEntityType,
        TargetEntityType,
        TaskEntityType,
        UserEntityType,
        UnknownEntityType
    }
}
