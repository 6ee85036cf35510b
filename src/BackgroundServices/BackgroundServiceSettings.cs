/*
 * Holds the polling interval and batch size the worker reads through options.
 */
namespace TELMEVO.AuditLog.Processor.BackgroundServices
{
    public class BackgroundServiceSettings
    {
        public int IntervalInSeconds { get; set; }
        public int BatchSize { get; set; } = 10;
    }
}
