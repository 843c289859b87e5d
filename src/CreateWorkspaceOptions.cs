namespace Dalnonix.Cms.Preview1.Content;
/// <summary>
/// Represents options for creating a workspace.
/// </summary>
/// <seealso cref="IWorkspaceRepository.CreateAsync(Models.Workspace, CreateWorkspaceOptions, CancellationToken)"/>
public record CreateWorkspaceOptions
{
    /// <summary>
    /// Returns default implementation of <see cref="CreateWorkspaceOptions"/>
    /// </summary>
    public static readonly CreateWorkspaceOptions Default = new CreateWorkspaceOptions();
}
