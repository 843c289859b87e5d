using Dalnonix.Cms.Preview1.Content.Models;

namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// Represents options for retrieving <see cref="IWorkspaceItem" /> from a workspace.
/// </summary>
/// <seealso cref="IWorkspaceItemRepository.GetAsync(string, ContentReference, GetWorkspaceItemOptions, CancellationToken)"/>
public record GetWorkspaceItemOptions
{
    /// <summary>
    /// Returns default implementation of <see cref="GetWorkspaceItemOptions"/>.
    /// </summary>
    public static readonly GetWorkspaceItemOptions Default = new GetWorkspaceItemOptions();
}
