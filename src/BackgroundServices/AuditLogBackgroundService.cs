/*
 * Loops until the host stops it. Each pass resolves ILogService in its own dependency-injection
 * scope, has it process one batch of pending logs, then waits the configured interval. Failures in
 * a pass are logged and the loop carries on.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using TELMEVO.AuditLog.Core.Services.Interfaces;

namespace TELMEVO.AuditLog.Processor.BackgroundServices
{
    public class AuditLogBackgroundService : BackgroundService
    {
        private readonly IServiceScopeFactory _scopeFactory;
        private readonly ILogger<AuditLogBackgroundService> _logger;
        private readonly BackgroundServiceSettings _settings;

        public AuditLogBackgroundService(IServiceScopeFactory scopeFactory, ILogger<AuditLogBackgroundService> logger, IOptions<BackgroundServiceSettings> settings)
        {
            _scopeFactory = scopeFactory;
            _logger = logger;
            _settings = settings.Value;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            _logger.LogInformation("AuditLog Background Service started");

            while (!stoppingToken.IsCancellationRequested)
            {
                try
                {
                    // A new scope for each pass gives scoped services fresh instances, which are
                    // disposed when the pass ends.
                    using var scope = _scopeFactory.CreateScope();
                    var logService = scope.ServiceProvider.GetRequiredService<ILogService>();

                    await logService.ProcessPendingLogs(_settings.BatchSize, stoppingToken);
                }
                catch (Exception ex)
                {
                    // Catching every exception keeps one failed pass from ending the worker. A
                    // cancellation thrown during processing is also logged here, and the delay
                    // below then ends the loop.
                    _logger.LogError(ex, "Error while processing audit logs");
                }

                try
                {
                    // With IntervalInSeconds at 0, the delay completes at once and passes run back
                    // to back.
                    await Task.Delay(TimeSpan.FromSeconds(_settings.IntervalInSeconds), stoppingToken);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation during the wait is the normal stop path, so the loop exits
                    // without logging an error.
                    break;
                }
            }

            _logger.LogInformation("AuditLog Background Service is stopping...");
        }
    }
}
