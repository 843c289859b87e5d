/*
 * A workspace, known by its key, that gathers references to content.
 */
namespace Dalnonix.Cms.Preview1.Content.Models;

/// <summary>
/// A workspace.
/// </summary>
public interface IWorkspace
{
    string Key { get; }
    string? DisplayName { get; }
}
