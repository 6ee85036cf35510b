/*
 * The built program as a user starts it, with its settings from environment variables: a pass
 * processes the oldest batch, and a pass that cannot reach the database is logged and followed by
 * the next.
 */
using System.Net;
using System.Net.Sockets;
using Microsoft.EntityFrameworkCore;
using MySqlConnector;
using TELMEVO.AuditLog.Core.Models.Enums;

namespace TELMEVO.AuditLog.Processor.Tests
{
    public class WorkerTests
    {
        [Fact]
        public async Task Pass_ProcessesTheOldestBatch_AndLeavesTheRestPending()
        {
            using var database = new TestDatabase();
            await database.Context.Database.MigrateAsync();
            // The newest row is inserted first, so id order is the reverse of created_on order.
            foreach (var (value, createdOn) in new[] { (1, new DateTime(2026, 1, 3)), (2, new DateTime(2026, 1, 2)), (3, new DateTime(2026, 1, 1)) })
            {
                var newValue = $$"""{"n":{{value}}}""";
                // Raw SQL is used because EF Core leaves the computed created_on out of its
                // INSERT; the interpolated values go as parameters, and the omitted is_processed
                // becomes Pending.
                await database.Context.Database.ExecuteSqlAsync(
                    $"INSERT INTO audit_log_records (organisation_id, module_id, entity_id, new_value, created_by, created_by_name, created_on) VALUES (1, 1, {value}, {newValue}, 1, 'user', {createdOn})");
            }

            // RunWorker kills the program as soon as a pass reports two processed rows; it sets
            // the batch size to 2, so that pass cannot take all three.
            await TestDatabase.RunWorker(database.ConnectionString, 3600, "Processed 2 audit logs, 0 failed", 1);

            // The two oldest rows, ids 2 and 3, are processed; the newest, id 1, is left pending.
            Assert.Equal(
                [
                    ((sbyte)LogStatus.Pending, null),
                    ((sbyte)LogStatus.Processed, """[{"field":"n","oldValue":null,"newValue":2}]"""),
                    ((sbyte)LogStatus.Processed, """[{"field":"n","oldValue":null,"newValue":3}]""")
                ],
                database.Context.Logs.AsNoTracking().OrderBy(l => l.Id).Select(l => ValueTuple.Create(l.Status, l.TransitionHistoryData)));
        }

        [Fact]
        public async Task Pass_WithoutDatabase_IsLoggedAndTheNextPassRuns()
        {
            // Port 0 lets the system choose a free port; stopping the listener leaves nothing
            // there, so connections to it fail.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var connectionString = new MySqlConnectionStringBuilder(TestDatabase.SettingsConnectionString) { Port = (uint)port }.ConnectionString;

            var output = await TestDatabase.RunWorker(connectionString, 0, "Error while processing audit logs", 2);

            // Split yields one more piece than there are matches, so 3 means the text appeared
            // twice: another pass ran after the first one failed.
            Assert.Equal(3, output.Split("Error while processing audit logs").Length);
        }
    }
}
