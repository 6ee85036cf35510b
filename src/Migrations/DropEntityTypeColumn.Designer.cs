using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using TELMEVO.AuditLog.Core.DataContext;

#nullable disable

namespace TELMEVO.AuditLog.Processor.Migrations
{
    [DbContext(typeof(DatabaseContext))]
    [Migration("20260427075519_DropEntityTypeColumn")]
    partial class DropEntityTypeColumn
    {
        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasAnnotation("ProductVersion", "9.0.3")
                .HasAnnotation("Relational:MaxIdentifierLength", 64);

            MySqlModelBuilderExtensions.AutoIncrementColumns(modelBuilder);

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

                    b.Property<string>("CreatedByName")
                        .IsRequired()
                        .HasColumnType("VARCHAR(255)")
                        .HasColumnName("created_by_name");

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

                    b.Property<sbyte>("Status")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("TINYINT")
                        .HasColumnName("is_processed")
                        .HasDefaultValue((sbyte)1);

                    b.Property<string>("TransitionHistoryData")
                        .HasColumnType("LONGTEXT")
                        .HasColumnName("transition_history_data");

                    b.HasKey("Id");

                    b.HasIndex("Status", "CreatedOn")
                        .HasDatabaseName("idx_status_created_on");

                    b.ToTable("audit_log_records", (string)null);
                });
        }
    }
}
