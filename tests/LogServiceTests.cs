/*
 * The rule of a pass, through LogService on a migrated database: the changed fields that make up
 * TransitionHistoryData, and which rows are processed, failed or left alone.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging.Abstractions;
using TELMEVO.AuditLog.Core.Entities.Models;
using TELMEVO.AuditLog.Core.Models.Enums;
using TELMEVO.AuditLog.Core.Services;

namespace TELMEVO.AuditLog.Processor.Tests
{
    public class LogServiceTests
    {
        [Fact]
        public async Task ProcessPendingLogs_WritesChangedFields_AndFailsRowsThatAreNotJsonObjects()
        {
            const sbyte processed = (sbyte)LogStatus.Processed, failed = (sbyte)LogStatus.Failed;
            using var database = new TestDatabase();
            await database.Context.Database.MigrateAsync();
            // Six rows with Status unset, so all are stored as Pending: a missing old value, an
            // empty new value, nested and reordered but equal fields, an added field, a JSON
            // array, and text that does not parse.
            database.Context.Logs.AddRange(new (string?, string)[]
            {
                (null, """{"a":1,"b":"x"}"""),
                ("""{"a":1}""", ""),
                ("""{"a":1,"b":{"c":[1,2]},"d":"same"}""", """{"d":"same","b":{"c":[1,2]},"a":2}"""),
                ("""{"a":1,"b":1}""", """{"c":true,"b":2,"a":1}"""),
                ("[1]", "{}"),
                ("{}", "{")
            }.Select(v => new LogsDBO { OldValue = v.Item1, NewValue = v.Item2, CreatedByName = "user" }));
            // Already processed, so the pass must not touch it; its TransitionHistoryData stays
            // null.
            database.Context.Logs.Add(new LogsDBO { NewValue = "{}", Status = processed, CreatedByName = "user" });
            await database.Context.SaveChangesAsync();

            // A batch of 10 exceeds the six pending rows, so one pass takes them all.
            await new LogService(database.Context, NullLogger<LogService>.Instance).ProcessPendingLogs(10, CancellationToken.None);

            // Expected in id order. Equal fields are left out whatever their key order or nesting.
            // Old keys come first and keys found only in the new value come after, so c follows b.
            // A side without the field gives null, and both failed rows keep a null
            // TransitionHistoryData.
            Assert.Equal(
                [
                    (processed, """[{"field":"a","oldValue":null,"newValue":1},{"field":"b","oldValue":null,"newValue":"x"}]"""),
                    (processed, """[{"field":"a","oldValue":1,"newValue":null}]"""),
                    (processed, """[{"field":"a","oldValue":1,"newValue":2}]"""),
                    (processed, """[{"field":"b","oldValue":1,"newValue":2},{"field":"c","oldValue":null,"newValue":true}]"""),
                    (failed, null),
                    (failed, null),
                    (processed, null)
                ],
                database.Context.Logs.AsNoTracking().OrderBy(l => l.Id).Select(l => ValueTuple.Create(l.Status, l.TransitionHistoryData)));
        }
    }
}
