/*
 * A content type definition: its base type, where it came from, which types may be created beneath
 * its content, and its properties by name.
 */
using Dalnonix.Cms.Preview1.Content.Models.PropertyDefinitions;

namespace Dalnonix.Cms.Preview1.Content.Models;

/// <summary>
/// A content type definition.
/// </summary>
public interface IContentType
{
    string Key { get; }
    string? DisplayName { get; }
    string BaseType { get; }
    string? Source { get; }
    IEnumerable<string> MayContainContentTypes { get; }
    IDictionary<string, PropertyDefinition> Properties { get; }
}
