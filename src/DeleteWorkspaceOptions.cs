namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// Represents options for deleting a workspace.
/// </summary>
/// <seealso cref="IWorkspaceRepository.DeleteAsync(string, DeleteWorkspaceOptions, CancellationToken)"/>
public record DeleteWorkspaceOptions
{
    /// <summary>
    /// Returns default implementation of <see cref="DeleteWorkspaceOptions"/>
    /// </summary>
    public static readonly DeleteWorkspaceOptions Default = new DeleteWorkspaceOptions();
}
