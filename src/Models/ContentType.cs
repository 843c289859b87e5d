/*
 * The record form of IContentType, with no properties and no allowed child types by default.
 */
using Dalnonix.Cms.Preview1.Content.Models.PropertyDefinitions;

namespace Dalnonix.Cms.Preview1.Content.Models;

/// <summary>
/// A content type definition.
/// </summary>
public record ContentType : IContentType
{
    public string Key { get; init; } = string.Empty;
    public string? DisplayName { get; init; }
    public string BaseType { get; init; } = string.Empty;
    public string? Source { get; init; }
    public IEnumerable<string> MayContainContentTypes { get; init; } = Array.Empty<string>();
    public IDictionary<string, PropertyDefinition> Properties { get; init; } = new Dictionary<string, PropertyDefinition>();
}
