/*
 * Records the EF Core model that the migrations currently expect for audit_log_records. Migration
 * tooling compares this snapshot with the live model to decide what the next migration must
 * change, so hand edits would make that migration wrong. It matches the target model of
 * DropEntityTypeColumn, so it has no entity_type column.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using TELMEVO.AuditLog.Core.DataContext;

#nullable disable

namespace TELMEVO.AuditLog.Processor.Migrations
{
    [DbContext(typeof(DatabaseContext))]
    partial class DatabaseContextModelSnapshot : ModelSnapshot
    {
        protected override void BuildModel(ModelBuilder modelBuilder)
        {
            // 64 is MySQL's length limit for table, column and index names.
            modelBuilder
                .HasAnnotation("ProductVersion", "9.0.3")
                .HasAnnotation("Relational:MaxIdentifierLength", 64);

            // Integer key properties use MySQL AUTO_INCREMENT by default.
            MySqlModelBuilderExtensions.AutoIncrementColumns(modelBuilder);

            // The entity is named by its full type name as a string, so the snapshot does not
            // depend on the entity class itself.
            modelBuilder.Entity("TELMEVO.AuditLog.Core.Entities.Models.LogsDBO", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .HasColumnName("id");

                    MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                    b.Property<int>("CreatedBy")
                        .HasColumnType("INTEGER")
                        .HasColumnName("created_by");

                    // IsRequired makes created_by_name NOT NULL; the three LONGTEXT columns are
                    // left nullable.
                    b.Property<string>("CreatedByName")
                        .IsRequired()
                        .HasColumnType("VARCHAR(255)")
                        .HasColumnName("created_by_name");

                    // EF treats this value as set by the database, which defaults it to
                    // CURRENT_TIMESTAMP, and reads it back after saving.
                    b.Property<DateTime>("CreatedOn")
                        .ValueGeneratedOnAddOrUpdate()
                        .HasColumnType("DATETIME")
                        .HasColumnName("created_on")
                        .HasDefaultValueSql("CURRENT_TIMESTAMP");

                    MySqlPropertyBuilderExtensions.UseMySqlComputedColumn(b.Property<DateTime>("CreatedOn"));

                    b.Property<int>("EntityId")
                        .HasColumnType("INTEGER")
                        .HasColumnName("entity_id");

                    b.Property<int>("ModuleId")
                        .HasColumnType("INTEGER")
                        .HasColumnName("module_id");

                    b.Property<string>("NewValue")
                        .HasColumnType("LONGTEXT")
                        .HasColumnName("new_value");

                    b.Property<string>("OldValue")
                        .HasColumnType("LONGTEXT")
                        .HasColumnName("old_value");

                    b.Property<int>("OrganisationId")
                        .HasColumnType("INTEGER")
                        .HasColumnName("organisation_id");

                    // Status maps to the is_processed column. Because its value is generated on
                    // add with default 1, a Status left at 0 on insert is treated as unset, and
                    // the row stores 1.
                    b.Property<sbyte>("Status")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("TINYINT")
                        .HasColumnName("is_processed")
                        .HasDefaultValue((sbyte)1);

                    b.Property<string>("TransitionHistoryData")
                        .HasColumnType("LONGTEXT")
                        .HasColumnName("transition_history_data");

                    b.HasKey("Id");

                    // The composite index helps queries that filter on Status and then on
                    // CreatedOn; a filter on CreatedOn alone cannot use it from its leftmost
                    // column.
                    b.HasIndex("Status", "CreatedOn")
                        .HasDatabaseName("idx_status_created_on");

                    // A null schema leaves the table in the connection's default database.
                    b.ToTable("audit_log_records", (string)null);
                });
        }
    }
}
