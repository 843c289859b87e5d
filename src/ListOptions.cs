/*
 * Option records for listing items and content. Each one turns a null filter into an empty
 * sequence, rejects null in its init setter, and adds its filters to the printed record text. Both
 * pass the fixed values 0 and 100 to ListOptions and expose a shared Default instance for callers
 * that need no filters.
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

    public static readonly ListItemsOptions Default = new ();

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

public record ListContentOptions(IEnumerable<string>? Locales = null, IEnumerable<Models.VersionStatus>? Statuses = null)
    : ListOptions(0, 100)
{
    /// <summary>
    /// ToArray copies the caller's sequence, so later changes to that sequence don't alter these
    /// options.
    /// </summary>
    private string[] _locales = Locales?.ToArray() ?? Array.Empty<string>();
    private Models.VersionStatus[] _statuses = Statuses?.ToArray() ?? Array.Empty<Models.VersionStatus>();

    public static readonly ListContentOptions Default = new ();

    public IEnumerable<string> Locales
    {
        get => _locales;
        init => _locales = value?.ToArray() ?? throw new ArgumentNullException(nameof(value));
    }

    public IEnumerable<Models.VersionStatus> Statuses
    {
        get => _statuses;
        init => _statuses = value?.ToArray() ?? throw new ArgumentNullException(nameof(value));
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
            builder.Append(", ");

        builder.Append($"{nameof(Locales)} = {Locales}, {nameof(Statuses)} = {Statuses}");
        return true;
    }
}
