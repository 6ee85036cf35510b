/*
 * Names the values of an audit log's Status (column is_processed).
 */
namespace TELMEVO.AuditLog.Core.Models.Enums
{
    public enum LogStatus : sbyte
    {
        Pending = 1,
        Processed = 2,
        Failed = 3
    }
}
