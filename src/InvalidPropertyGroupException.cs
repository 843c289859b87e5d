/*
 * Error for a property outside any group. It is sealed, derives from InvalidOperationException and
 * keeps only the base message and inner exception.
 */
namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// Thrown when a property does not belong to a group
/// </summary>
public sealed class InvalidPropertyGroupException : InvalidOperationException
{
    public InvalidPropertyGroupException () { }

    public InvalidPropertyGroupException (string message)
        : base(message) { }

    public InvalidPropertyGroupException (string message, Exception innerException)
        : base(message, innerException) { }
}
