namespace Dalnonix.Cms.Preview1.Content;
/// <summary>
/// Represents options for updating <see cref="IWorkspaceItem" /> in a workspace.
/// </summary>
public record UpdateWorkspaceItemOptions
{
    /// <summary>
    /// Initializes a new instance of <see cref="UpdateWorkspaceItemOptions"/>.
    /// </summary>
    /// <param name="AllowCreate">Ensure that the item does not exist before creation.</param>
    public UpdateWorkspaceItemOptions(bool AllowCreate = false) => this.AllowCreate = AllowCreate;
    /// <summary>
    /// Indicating whether this is a new content or not.
    /// </summary>
    /// <value>
    /// <see langword="true" /> if new content, otherwise <see langword="false" />.
    /// </value>
    public bool AllowCreate { get; init; }
    /// <summary>
    /// Deconstructs the options into their values.
    /// </summary>
    /// <param name="AllowCreate">The <see cref="AllowCreate"/> value.</param>
    public void Deconstruct(out bool AllowCreate) => AllowCreate = this.AllowCreate;
    /// <summary>
    /// Returns default implementation of <see cref="UpdateWorkspaceItemOptions"/>.
    /// </summary>
    public static readonly UpdateWorkspaceItemOptions Default = new UpdateWorkspaceItemOptions(false);
}
