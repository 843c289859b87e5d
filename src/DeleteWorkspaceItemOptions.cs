namespace Dalnonix.Cms.Preview1.Content;
/// <summary>
/// Represents options for deleting <see cref="IWorkspaceItem" /> in a workspace.
/// </summary>
public record DeleteWorkspaceItemOptions
{
    /// <summary>
    /// Returns default implementation of <see cref="DeleteWorkspaceItemOptions"/>.
    /// </summary>
    public static readonly DeleteWorkspaceItemOptions Default = new DeleteWorkspaceItemOptions();
}
