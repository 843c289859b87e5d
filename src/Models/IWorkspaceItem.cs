/*
 * An item of a workspace: a reference to content, known in its workspace by key and locale.
 */
namespace Dalnonix.Cms.Preview1.Content.Models;

/// <summary>
/// An item of a workspace.
/// </summary>
public interface IWorkspaceItem
{
    ContentReference Reference { get; }
}
