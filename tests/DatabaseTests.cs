/*
 * The schema: the model of DatabaseContext against the snapshot, and the migrations applied to an
 * empty database, rolled back and applied again.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using TELMEVO.AuditLog.Core.Entities.Models;

namespace TELMEVO.AuditLog.Processor.Tests
{
    public class DatabaseTests
    {
        [Fact]
        public void Model_HasNoPendingChanges()
        {
            using var database = new TestDatabase();

            // Compares the current model with the latest migration's snapshot; a model change
            // without a new migration makes this fail.
            Assert.False(database.Context.Database.HasPendingModelChanges());
        }

        [Fact]
        public async Task Migrations_CreateTable_RollBackDropEntityTypeColumn_AndApplyItAgain()
        {
            using var database = new TestDatabase();
            var migrator = database.Context.GetService<IMigrator>();

            // Creates the database and applies every migration.
            await migrator.MigrateAsync();
            Assert.DoesNotContain("entity_type", await Columns(database));
            // One existing row makes the rollback and the reapply run against data, not only
            // against an empty table.
            database.Context.Logs.Add(new LogsDBO { CreatedByName = "user" });
            await database.Context.SaveChangesAsync();

            // Migrating to a named migration reverts every later one and keeps this one applied.
            await migrator.MigrateAsync("20260401000000_CreateAuditLogRecords");
            // The restored column holds "" for the row written before the rollback.
            Assert.Equal([""], await database.Context.Database
                .SqlQueryRaw<string>("SELECT entity_type AS Value FROM audit_log_records").ToListAsync());

            await migrator.MigrateAsync();
            Assert.DoesNotContain("entity_type", await Columns(database));
        }

        /// <summary>
        /// DATABASE() limits the lookup to this test's database; the alias Value is the column name
        /// that SqlQueryRaw&lt;string&gt; reads a scalar from.
        /// </summary>
        private static Task<List<string>> Columns(TestDatabase database) =>
            database.Context.Database.SqlQueryRaw<string>(
                "SELECT column_name AS Value FROM information_schema.columns " +
                "WHERE table_schema = DATABASE() AND table_name = 'audit_log_records'").ToListAsync();
    }
}
