/*
 * The page that every list method returns: the source is counted, then Skip and Take of the
 * options cut the page from it.
 */
using System.Collections;

namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// A page cut from a sequence by <see cref="ListOptions"/>.
/// </summary>
internal sealed class PagedEnumerable<T> : IPagedEnumerable<T>
{
    private readonly List<T> _page;

    public PagedEnumerable(IEnumerable<T> source, ListOptions options)
    {
        var all = source.ToList();
        TotalCount = all.Count;
        _page = all.Skip(options.Skip).Take(options.Take).ToList();
    }

    public int TotalCount { get; }

    public IEnumerator<T> GetEnumerator() => _page.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
