namespace Dalnonix.Cms.Preview1.Content;
/// <summary>
/// Represents options for listing workspaces.
/// </summary>
public record ListWorkspaceOptions : ListOptions
{
    /// <summary>
    /// Initializes an instance of <see cref="ListWorkspaceOptions"/>.
    /// </summary>
    public ListWorkspaceOptions() : base(skip: 0, take: 100) { }
    /// <summary>
    /// The default list workspaces options.
    /// </summary>
    public static readonly ListWorkspaceOptions Default = new ListWorkspaceOptions();
}
