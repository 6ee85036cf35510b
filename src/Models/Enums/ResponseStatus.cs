/*
 * Names three outcomes for a response: Success, Fail and Error.
 */
namespace TELMEVO.AuditLog.Processor.Models.Enums
{
    public enum ResponseStatus
    {
        Success,
        Fail,
        Error
    }
}
