/*
 * Error for an invalid content type. It is sealed, derives from InvalidOperationException, and has
 * the three usual message and inner exception constructors.
 */
namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// Thrown on invalid content type
/// </summary>
public sealed class InvalidContentTypeException : InvalidOperationException
{
    public InvalidContentTypeException () { }

    public InvalidContentTypeException (string message)
        : base(message) { }

    public InvalidContentTypeException (string message, Exception innerException)
        : base(message, innerException) { }
}
