/*
 * What one pass of the worker does with the pending audit logs.
 */
namespace TELMEVO.AuditLog.Core.Services.Interfaces
{
    public interface ILogService
    {
        Task ProcessPendingLogs(int batchSize, CancellationToken cancellationToken);
    }
}
