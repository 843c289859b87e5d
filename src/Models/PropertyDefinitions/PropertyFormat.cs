/*
 * The record form of IPropertyFormat.
 */
namespace Dalnonix.Cms.Preview1.Content.Models.PropertyDefinitions;

/// <summary>
/// A format that property values are checked against.
/// </summary>
public record PropertyFormat : IPropertyFormat
{
    public string Key { get; init; } = string.Empty;
}
