/*
 * Error for an invalid content base type. Because it derives from InvalidOperationException,
 * handlers for that type catch it too; the class is sealed.
 */
namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// Thrown on invalid content base type
/// </summary>
public sealed class InvalidContentBaseTypeException : InvalidOperationException
{
    public InvalidContentBaseTypeException () { }

    public InvalidContentBaseTypeException (string message)
        : base(message) { }

    public InvalidContentBaseTypeException (string message, Exception innerException)
        : base(message, innerException) { }
}
