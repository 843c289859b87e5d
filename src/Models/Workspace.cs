/*
 * The record form of IWorkspace.
 */
namespace Dalnonix.Cms.Preview1.Content.Models;

/// <summary>
/// A workspace.
/// </summary>
public record Workspace : IWorkspace
{
    public string Key { get; init; } = string.Empty;
    public string? DisplayName { get; init; }
}
