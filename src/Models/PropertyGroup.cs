/*
 * The record form of IPropertyGroup.
 */
namespace Dalnonix.Cms.Preview1.Content.Models;

/// <summary>
/// A property group.
/// </summary>
public record PropertyGroup : IPropertyGroup
{
    public string Key { get; init; } = string.Empty;
    public string? DisplayName { get; init; }
    public string? Source { get; init; }
}
