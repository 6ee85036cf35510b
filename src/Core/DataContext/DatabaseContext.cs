/*
 * The EF Core context of the audit log database, with the defaults that the database sets on
 * audit_log_records.
 */
using Microsoft.EntityFrameworkCore;
using TELMEVO.AuditLog.Core.Entities.Models;
using TELMEVO.AuditLog.Core.Models.Enums;

namespace TELMEVO.AuditLog.Core.DataContext
{
    public class DatabaseContext : DbContext
    {
        /// <summary>
        /// Shared with the tests, so their contexts generate SQL for the same server as the program
        /// without asking a server for its version.
        /// </summary>
        public static readonly ServerVersion ServerVersion = new MariaDbServerVersion(new Version(10, 11));

        public DatabaseContext(DbContextOptions<DatabaseContext> options) : base(options)
        {
        }

        public DbSet<LogsDBO> Logs { get; set; } = null!;

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<LogsDBO>(b =>
            {
                b.Property(l => l.CreatedOn).HasDefaultValueSql("CURRENT_TIMESTAMP");
                // EF Core leaves a Status of 0 out of the INSERT, so the database default of 1
                // (Pending) applies to new rows.
                b.Property(l => l.Status).HasDefaultValue((sbyte)LogStatus.Pending);
                // Serves LogService's query, which filters on Pending and orders by CreatedOn.
                b.HasIndex(l => new { l.Status, l.CreatedOn }).HasDatabaseName("idx_status_created_on");
            });
        }
    }
}
