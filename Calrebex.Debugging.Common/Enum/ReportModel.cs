/*
 * By declaration order, AsyncModel is 0 and SyncModel is 1.
 */
namespace Calrebex.Debugging.Common.Enum
{
    public enum ReportModel
    {
        AsyncModel,
        SyncModel
    }
}
