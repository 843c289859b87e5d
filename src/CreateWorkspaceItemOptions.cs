namespace Dalnonix.Cms.Preview1.Content;
/// <summary>
/// Represents options for creating <see cref="IWorkspaceItem" /> in a workspace.
/// </summary>
public record CreateWorkspaceItemOptions
{
    /// <summary>
    /// Returns default implementation of <see cref="CreateWorkspaceItemOptions"/>.
    /// </summary>
    public static readonly CreateWorkspaceItemOptions Default = new CreateWorkspaceItemOptions();
}
