/*
 * A group that content type properties are shown in, with the source that defined it.
 */
namespace Dalnonix.Cms.Preview1.Content.Models;

/// <summary>
/// A property group.
/// </summary>
public interface IPropertyGroup
{
    string Key { get; }
    string? DisplayName { get; }
    string? Source { get; }
}
