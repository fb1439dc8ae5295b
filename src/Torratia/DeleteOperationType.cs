/*
 * Lists the three scopes a delete operation can act on.
 */
namespace Torratia
{
    public enum DeleteOperationType
    {
        AllInOutlook,
        DeletedInCRM,
        AllInCRM
    }
}
