using Dalnonix.Cms.Preview1.Content.Models;

namespace Dalnonix.Cms.Preview1.Content;
/// <summary>
/// Represents options for retrieving <see cref="IWorkspaceItem" />s in a workspace. 
/// </summary>
public record ListWorkspaceItemOptions : ListOptions
{
    /// <summary>
    /// Initializes a new instance of <see cref="ListWorkspaceItemOptions"/> 
    /// </summary>
    public ListWorkspaceItemOptions() : base(skip: 0, take: 100) { }

    /// <summary>
    /// Returns default implementation of <see cref="ListWorkspaceItemOptions"/>.
    /// </summary>
    public static readonly ListWorkspaceItemOptions Default = new ListWorkspaceItemOptions();
}
