/*
 * Option record for listing the items or assets of a content item. It turns a null content type
 * filter into an empty sequence, rejects null in its init setter, and adds that filter to the
 * printed record text. It passes the fixed values 0 and 100 to ListOptions and exposes a shared
 * Default instance for callers that need no filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dalnonix.Cms.Preview1.Content;

public record ListItemsOptions(IEnumerable<string>? ContentTypes = null) : ListOptions(0, 100)
{
    /// <summary>
    /// A null constructor argument becomes an empty sequence, so ContentTypes is never null.
    /// </summary>
    private readonly IEnumerable<string> _contentTypes = ContentTypes ?? Enumerable.Empty<string>();

    /// <summary>
    /// The new modifier hides ListOptions.Default, so this Default is typed as ListItemsOptions.
    /// Both flags start false.
    /// </summary>
    public new static readonly ListItemsOptions Default = new ();
    public bool NonDeleted { get; set; }
    public bool Deleted { get; set; }

    public IEnumerable<string> ContentTypes
    {
        get => _contentTypes;
        init => _contentTypes = value ?? throw new ArgumentNullException(nameof(value));
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        // The separator is added only when the base printed members, so the text never starts with
        // a comma.
        if (base.PrintMembers(builder))
            builder.Append(", ");

        builder.Append($"{nameof(ContentTypes)} = {ContentTypes}");
        return true;
    }
}
