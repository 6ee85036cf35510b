/*
 * Processes one batch of pending audit logs: for each row it compares the JSON objects of
 * OldValue and NewValue and writes the changed top-level fields to TransitionHistoryData. A row
 * whose value is not a JSON object is marked failed; the batch is saved once.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using TELMEVO.AuditLog.Core.DataContext;
using TELMEVO.AuditLog.Core.Models.Enums;
using TELMEVO.AuditLog.Core.Services.Interfaces;

namespace TELMEVO.AuditLog.Core.Services
{
    public class LogService : ILogService
    {
        private readonly DatabaseContext _context;
        private readonly ILogger<LogService> _logger;

        public LogService(DatabaseContext context, ILogger<LogService> logger)
        {
            _context = context;
            _logger = logger;
        }

        public async Task ProcessPendingLogs(int batchSize, CancellationToken cancellationToken)
        {
            var logs = await _context.Logs
                .Where(l => l.Status == (sbyte)LogStatus.Pending)
                .OrderBy(l => l.CreatedOn).ThenBy(l => l.Id)
                .Take(batchSize)
                .ToListAsync(cancellationToken);

            var failed = 0;
            foreach (var log in logs)
            {
                try
                {
                    log.TransitionHistoryData = Compare(ParseObject(log.OldValue), ParseObject(log.NewValue));
                    log.Status = (sbyte)LogStatus.Processed;
                }
                catch (JsonException)
                {
                    log.Status = (sbyte)LogStatus.Failed;
                    failed++;
                    _logger.LogWarning("Audit log {Id} has a value that is not a JSON object", log.Id);
                }
            }

            await _context.SaveChangesAsync(cancellationToken);
            _logger.LogInformation("Processed {Processed} audit logs, {Failed} failed", logs.Count - failed, failed);
        }

        // A null or empty value stands for an empty object: the entity did not exist on that side.
        private static JsonObject ParseObject(string? value) =>
            string.IsNullOrEmpty(value)
                ? new JsonObject()
                : JsonNode.Parse(value) as JsonObject ?? throw new JsonException("Not a JSON object");

        private static string Compare(JsonObject oldValue, JsonObject newValue)
        {
            var changes = new JsonArray();
            var fields = oldValue.Select(p => p.Key).Concat(newValue.Select(p => p.Key).Where(k => !oldValue.ContainsKey(k)));
            foreach (var field in fields)
            {
                oldValue.TryGetPropertyValue(field, out var before);
                newValue.TryGetPropertyValue(field, out var after);
                if (!JsonNode.DeepEquals(before, after))
                {
                    changes.Add(new JsonObject
                    {
                        ["field"] = field,
                        ["oldValue"] = before?.DeepClone(),
                        ["newValue"] = after?.DeepClone()
                    });
                }
            }
            return changes.ToJsonString();
        }
    }
}
