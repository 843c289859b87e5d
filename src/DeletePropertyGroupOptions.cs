namespace Dalnonix.Cms.Preview1.Content;
/// <summary>
/// Represents options for deleting property groups.
/// </summary>
/// <seealso cref="IPropertyGroupRepository.DeleteAsync(PropertyGroup, DeletePropertyGroupOptions?, CancellationToken)"/>
/// <seealso cref="IPropertyGroupRepository.DeleteAsync(string, DeletePropertyGroupOptions?, CancellationToken)"/>
public record DeletePropertyGroupOptions
{
    /// <summary>
    /// Returns default implementation of <see cref="DeletePropertyGroupOptions"/>.
    /// </summary>
    public static readonly DeletePropertyGroupOptions Default = new DeletePropertyGroupOptions();
}
