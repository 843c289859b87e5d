/*
 * A page of a listing, with the number of entries that the whole listing holds before paging.
 */
namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// One page of a listing and the total count of the listing.
/// </summary>
public interface IPagedEnumerable<out T> : IEnumerable<T>
{
    int TotalCount { get; }
}
