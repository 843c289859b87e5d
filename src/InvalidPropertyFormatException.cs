/*
 * Error for a badly formatted property value. The constructors only pass the message and inner
 * exception on to InvalidOperationException and add no state.
 */
namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// Thrown on missformated property when created, changed or before persistance
/// </summary>
public sealed class InvalidPropertyFormatException : InvalidOperationException
{
    public InvalidPropertyFormatException () { }

    public InvalidPropertyFormatException (string message)
        : base(message) { }

    public InvalidPropertyFormatException (string message, Exception innerException)
        : base(message, innerException) { }
}
