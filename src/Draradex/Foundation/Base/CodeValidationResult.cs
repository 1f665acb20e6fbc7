/*
 * Possible outcomes of checking an entered code, from valid to expired.
 */
namespace Draradex.Foundation.Base
{
    public enum CodeValidationResult
    {
        Valid,
        Invalid,
        AlreadyUsed,
        OwnnedKeyUsed,
        TimeExpired
    }
}
