/*
 * Listing filters for content type definitions, adding a source filter and a container filter to
 * the fixed ListOptions values 0 and 100.
 */
using System.Text;

namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// Options for listing <see cref="IContentType">content type</see> definitions using <see cref="IContentTypeRepository.ListAsync(ListContentTypeOptions,System.Threading.CancellationToken)"/>
/// </summary>
public record ListContentTypeOptions(IEnumerable<string>? Sources = null, string? ForContainerType = null) : ListOptions(0, 100)
{
    /// <summary>
    /// Filter the listing to types that can be created beneath the specified container.
    /// </summary>
    public string? ForContainerType { get; init; } = ForContainerType;

    /// <summary>
    /// A null Sources argument becomes an empty sequence; unlike ListContentOptions, this record
    /// keeps the caller's sequence rather than copying it.
    /// </summary>
    private IEnumerable<string> _sources = Sources ?? Enumerable.Empty<string>();

    /// <summary>
    /// Filter the list to types with one of these source ids.
    /// </summary>
    public IEnumerable<string> Sources
    {
        get => _sources;
        init => _sources = value ?? throw new ArgumentNullException(nameof(value));
    }

    public static readonly ListContentTypeOptions Default = new ();

    protected override bool PrintMembers(StringBuilder builder)
    {
        // The separator is added only when the base printed members, so the text never starts with
        // a comma.
        if (base.PrintMembers(builder))
            builder.Append(", ");

        builder.Append($"{nameof(ForContainerType)} = {ForContainerType}, {nameof(Sources)} = {Sources}");
        return true;
    }
}
