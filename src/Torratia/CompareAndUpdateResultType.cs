/*
 * Lists the three results a compare-and-update step on a record can report.
 */
namespace Torratia
{
    public enum CompareAndUpdateResultType
    {
        RecordNotExist,
        RecordUpdated,
        RecordWasDeleted
    }
}
