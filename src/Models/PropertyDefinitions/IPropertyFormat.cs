/*
 * A property format, known by its key, such as "string" or "integer".
 */
namespace Dalnonix.Cms.Preview1.Content.Models.PropertyDefinitions;

/// <summary>
/// A format that property values are checked against.
/// </summary>
public interface IPropertyFormat
{
    string Key { get; }
}
