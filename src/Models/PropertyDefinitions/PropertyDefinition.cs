/*
 * One property of a content type: the format of its values, the group it is shown in, and an
 * optional regular expression that its values must match.
 */
namespace Dalnonix.Cms.Preview1.Content.Models.PropertyDefinitions;

/// <summary>
/// The definition of a content type property.
/// </summary>
public record PropertyDefinition
{
    public string Format { get; init; } = string.Empty;
    public string? Group { get; init; }
    public string? Pattern { get; init; }
}
