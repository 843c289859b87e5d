namespace Dalnonix.Cms.Preview1.Content;
/// <summary>
/// Represents options for retrieving a workspace.
/// </summary>
/// <seealso cref="IWorkspaceRepository.GetAsync(string, GetWorkspaceOptions, CancellationToken)"/>
public record GetWorkspaceOptions
{
    /// <summary>
    /// Returns default implementation of <see cref="GetWorkspaceOptions"/>
    /// </summary>
    public static readonly GetWorkspaceOptions Default = new GetWorkspaceOptions();
}
