/*
 * Removes the entity_type column from audit_log_records, and on rollback adds it back.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TELMEVO.AuditLog.Processor.Migrations
{
    /// <inheritdoc />
    public partial class DropEntityTypeColumn : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "entity_type",
                table: "audit_log_records");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rollback restores only the column, not the data dropped by Up: it comes back as a
            // non-nullable utf8mb4 VARCHAR(255), and every existing row receives the default
            // value.
            migrationBuilder.AddColumn<string>(
                name: "entity_type",
                table: "audit_log_records",
                type: "VARCHAR(255)",
                nullable: false,
                defaultValue: "")
                .Annotation("MySql:CharSet", "utf8mb4");
        }
    }
}
