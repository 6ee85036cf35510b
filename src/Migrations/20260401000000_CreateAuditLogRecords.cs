/*
 * Creates audit_log_records, with the entity_type column that DropEntityTypeColumn removes, and on
 * rollback drops the table.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using TELMEVO.AuditLog.Core.DataContext;

#nullable disable

namespace TELMEVO.AuditLog.Processor.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(DatabaseContext))]
    [Migration("20260401000000_CreateAuditLogRecords")]
    public partial class CreateAuditLogRecords : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Columns match LogsDBO plus entity_type, which is NOT NULL without a default; the
            // text columns and the table use utf8mb4. The id is AUTO_INCREMENT, so ids follow
            // insert order, which the tests use to order rows. is_processed defaults to 1
            // (Pending) and created_on to CURRENT_TIMESTAMP, matching the context's defaults.
            migrationBuilder.CreateTable(
                name: "audit_log_records",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.IdentityColumn),
                    organisation_id = table.Column<int>(type: "INTEGER", nullable: false),
                    module_id = table.Column<int>(type: "INTEGER", nullable: false),
                    entity_id = table.Column<int>(type: "INTEGER", nullable: false),
                    entity_type = table.Column<string>(type: "VARCHAR(255)", nullable: false)
                        .Annotation("MySql:CharSet", "utf8mb4"),
                    old_value = table.Column<string>(type: "LONGTEXT", nullable: true)
                        .Annotation("MySql:CharSet", "utf8mb4"),
                    new_value = table.Column<string>(type: "LONGTEXT", nullable: true)
                        .Annotation("MySql:CharSet", "utf8mb4"),
                    transition_history_data = table.Column<string>(type: "LONGTEXT", nullable: true)
                        .Annotation("MySql:CharSet", "utf8mb4"),
                    is_processed = table.Column<sbyte>(type: "TINYINT", nullable: false, defaultValue: (sbyte)1),
                    created_by = table.Column<int>(type: "INTEGER", nullable: false),
                    created_by_name = table.Column<string>(type: "VARCHAR(255)", nullable: false)
                        .Annotation("MySql:CharSet", "utf8mb4"),
                    created_on = table.Column<DateTime>(type: "DATETIME", nullable: false, defaultValueSql: "CURRENT_TIMESTAMP")
                        .Annotation("MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.ComputedColumn)
                },
                constraints: table =>
                {
                    // The primary key on id is the only uniqueness, so repeated audit rows for the
                    // same entity are all kept.
                    table.PrimaryKey("PK_audit_log_records", x => x.id);
                })
                .Annotation("MySql:CharSet", "utf8mb4");

            // Same name and columns as the context's HasIndex, so the model matches this schema;
            // it lets the pending query find rows by is_processed and read them in created_on
            // order.
            migrationBuilder.CreateIndex(
                name: "idx_status_created_on",
                table: "audit_log_records",
                columns: new[] { "is_processed", "created_on" });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also drops its index and every row, so rolling back past this
            // migration loses all audit logs.
            migrationBuilder.DropTable(
                name: "audit_log_records");
        }
    }
}
