/*
 * Error for a model value that breaks its rules, such as a content key that is no GUID. It is an
 * ArgumentException, so it names the parameter that held the value.
 */
namespace Dalnonix.Cms.Preview1.Content.Models;

/// <summary>
/// Thrown when a model value is invalid.
/// </summary>
public sealed class InvalidModelException : ArgumentException
{
    public InvalidModelException(string message, string? paramName)
        : base(message, paramName) { }
}
