/*
 * Error for invalid validation settings. The innerException constructor keeps the original error
 * as InnerException, along with its own stack trace.
 */
namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// Thrown on invalid validation configuration, mostly related to regular expression matching
/// </summary>
public sealed class InvalidValidationSettingsException : InvalidOperationException
{
    public InvalidValidationSettingsException () { }

    public InvalidValidationSettingsException (string message)
        : base(message) { }

    public InvalidValidationSettingsException (string message, Exception innerException)
        : base(message, innerException) { }
}
