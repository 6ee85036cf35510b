/*
 * One row of audit_log_records: the values of an audited entity before and after a change, who
 * made it, and the transition data that processing derives from them.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TELMEVO.AuditLog.Core.Entities.Models
{
    [Table("audit_log_records")]
    public class LogsDBO
    {
        [Column("id")]
        public int Id { get; set; }

        [Column("organisation_id", TypeName = "INTEGER")]
        public int OrganisationId { get; set; }

        [Column("module_id", TypeName = "INTEGER")]
        public int ModuleId { get; set; }

        [Column("entity_id", TypeName = "INTEGER")]
        public int EntityId { get; set; }

        /// <summary>
        /// LogService reads null or empty as an empty object, so a missing side shows up as fields
        /// added or removed.
        /// </summary>
        [Column("old_value", TypeName = "LONGTEXT")]
        public string? OldValue { get; set; }

        [Column("new_value", TypeName = "LONGTEXT")]
        public string? NewValue { get; set; }

        /// <summary>
        /// A JSON array of changed fields, written only when both values parse as JSON objects; it
        /// stays null on pending and failed rows.
        /// </summary>
        [Column("transition_history_data", TypeName = "LONGTEXT")]
        public string? TransitionHistoryData { get; set; }

        /// <summary>
        /// Holds a LogStatus value; saving 0 through EF Core stores Pending instead, because of the
        /// context's default.
        /// </summary>
        [Column("is_processed", TypeName = "TINYINT")]
        public sbyte Status { get; set; }

        [Column("created_by", TypeName = "INTEGER")]
        public int CreatedBy { get; set; }

        [Required]
        [Column("created_by_name", TypeName = "VARCHAR(255)")]
        public string CreatedByName { get; set; } = "";

        /// <summary>
        /// Computed makes EF Core leave created_on out of INSERT and UPDATE and read back the
        /// database's CURRENT_TIMESTAMP, so a value set here is not saved.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        [Column("created_on", TypeName = "DATETIME")]
        public DateTime CreatedOn { get; set; }
    }
}
