/*
 * Keeps content in memory: per key, its metadata and its versions, numbered "1", "2", ... across
 * its locales. The current version of a key, or of one of its locales, is the Published one, else
 * the newest. Publishing a version turns the one that was Published in the same locale into
 * Previous, and before every read a Scheduled version whose time has passed is published that way.
 */
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Text.RegularExpressions;
using Dalnonix.Cms.Preview1.Content.Models;

namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// In-memory <see cref="IContentRepository"/> that checks content against its content type.
/// </summary>
public sealed class ContentRepository : IContentRepository
{
    /// <summary>
    /// Content types are looked up here when content is created or versioned, to check that the
    /// type exists and that property values fit it.
    /// </summary>
    private readonly IContentTypeRepository _contentTypes;
    /// <summary>
    /// One entry per key, soft-deleted ones included, in creation order; every lookup scans this
    /// list.
    /// </summary>
    private readonly List<Entry> _entries = new();

    public ContentRepository(IContentTypeRepository contentTypes)
    {
        ArgumentNullException.ThrowIfNull(contentTypes);
        _contentTypes = contentTypes;
    }

    /// <summary>
    /// The content is checked before anything is stored, so a failing check leaves no entry behind;
    /// the new entry then gets its first version, numbered "1".
    /// </summary>
    public async Task<IContentItem> CreateAsync(ContentItem content, CreateContentOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(content);
        ArgumentNullException.ThrowIfNull(options);
        await CheckAsync(content.ContentType, content.Properties, options.SkipValidation, cancellationToken);
        // An empty key is replaced by a new GUID in the "N" form, 32 hex digits without hyphens.
        var key = content.Key.Length == 0 ? Guid.NewGuid().ToString("N") : content.Key;
        // Soft-deleted items count here, so a key cannot be reused until it is removed
        // permanently.
        if (Find(key, allowDeleted: true) is not null)
        {
            throw new InvalidOperationException($"The content '{key}' already exists.");
        }
        var entry = new Entry(new ContentMetadata { Key = key, ContentType = content.ContentType, Container = content.Container, Owner = content.Owner });
        _entries.Add(entry);
        return AddVersion(entry, content);
    }

    /// <summary>
    /// Adds a version to an existing, non-deleted item; the properties are checked against the
    /// content type stored in its metadata, whatever ContentType the passed item names.
    /// </summary>
    public async Task<IContentItem> CreateVersionAsync(ContentItem content, CreateVersionOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(content);
        ArgumentNullException.ThrowIfNull(options);
        // Due scheduled versions are published first: if this ran later, a due version could be
        // published after the new one and turn it into Previous.
        PublishDue();
        var entry = Find(content.Key) ?? throw NotFound(content.Key);
        await CheckAsync(entry.Metadata.ContentType, content.Properties, options.SkipValidation, cancellationToken);
        return AddVersion(entry, content);
    }

    /// <summary>
    /// Unlike CreateVersionAsync, a missing key or version gives null rather than an exception;
    /// only the display name and properties change, while status, locale and publish time stay.
    /// </summary>
    public async Task<IContentItem?> UpdateVersionAsync(ContentItem content, UpdateVersionOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(content);
        ArgumentNullException.ThrowIfNull(options);
        PublishDue();
        var entry = Find(content.Key);
        var index = entry?.Versions.FindIndex(v => v.Version == content.Version) ?? -1;
        if (entry is null || index < 0) return null;
        await CheckAsync(entry.Metadata.ContentType, content.Properties, options.SkipValidation, cancellationToken);
        entry.Versions[index] = entry.Versions[index] with { DisplayName = content.DisplayName, Properties = new Dictionary<string, string?>(content.Properties) };
        return Read(entry, entry.Versions[index]);
    }

    public Task<IContentItem> UpdateVersionStatusAsync(ContentReference reference, VersionStatus status, UpdateContentStatusOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(reference);
        ArgumentNullException.ThrowIfNull(options);
        PublishDue();
        var entry = Find(reference.Key) ?? throw NotFound(reference.Key);
        // Without a version the newest matching version is taken. Example: versions 1 en, 2 sv, 3
        // en and reference (key, "en") give index 2, version "3".
        var index = reference.Version is null ? entry.Versions.FindLastIndex(v => Matches(v, reference)) : entry.Versions.FindIndex(v => Matches(v, reference));
        if (index < 0)
        {
            throw new KeyNotFoundException($"The content '{reference.Key}' has no version '{reference.Version}' in the locale '{reference.Locale}'.");
        }
        // Only Scheduled takes the new publish time from the options; other statuses keep the time
        // the version already has. A Scheduled time already past is published by the next
        // PublishDue.
        SetStatus(entry, index, status, status == VersionStatus.Scheduled ? options.DelayPublishUntil : entry.Versions[index].DelayPublishUntil);
        return Task.FromResult<IContentItem>(Read(entry, entry.Versions[index]));
    }

    public Task<IContentItem?> GetAsync(ContentReference reference, GetContentOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(reference);
        ArgumentNullException.ThrowIfNull(options);
        PublishDue();
        // A soft-deleted item is not found here, so GetAsync and ExistsAsync give null and false
        // for it.
        var entry = Find(reference.Key);
        var version = entry is null ? null : Named(entry, reference);
        return Task.FromResult<IContentItem?>(version is null ? null : Read(entry!, version));
    }

    public async Task<bool> ExistsAsync(ContentReference reference, CancellationToken cancellationToken = default)
        => await GetAsync(reference, GetContentOptions.Default, cancellationToken) is not null;

    public Task<IContentMetadata?> GetMetadataAsync(string key, GetContentMetadataOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(options);
        return Task.FromResult<IContentMetadata?>(Find(key, options.AllowDeleted)?.Metadata);
    }

    public Task<IContentItem?> DeleteAsync(ContentReference reference, DeleteContentOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(reference);
        ArgumentNullException.ThrowIfNull(options);
        PublishDue();
        // Soft-deleted items are found too, so their versions can still be removed or the whole
        // entry deleted permanently.
        var entry = Find(reference.Key, allowDeleted: true);
        var removed = entry is null ? null : Named(entry, reference);
        if (entry is null || removed is null) return Task.FromResult<IContentItem?>(null);
        var result = Read(entry, removed);
        // A version or locale removes just the matching versions, and Permanent plays no part;
        // removing the last one drops the entry with its metadata. Example: reference (key, "en")
        // removes every "en" version.
        if (reference.Version is not null || reference.Locale is not null)
        {
            entry.Versions.RemoveAll(v => Matches(v, reference));
            if (entry.Versions.Count == 0) _entries.Remove(entry);
        }
        else if (options.Permanent)
        {
            _entries.Remove(entry);
        }
        else if (entry.Metadata.Deleted is null)
        {
            // A soft delete keeps all versions and stamps the UTC time; the result is read again
            // so it carries that time.
            entry.Metadata = entry.Metadata with { Deleted = DateTimeOffset.UtcNow };
            result = Read(entry, removed);
        }
        else
        {
            result = null;
        }
        return Task.FromResult<IContentItem?>(result);
    }

    public Task<IContentMetadata?> UndeleteAsync(string key, UndeleteContentOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(options);
        var entry = Find(key, allowDeleted: true);
        if (entry?.Metadata.Deleted is null) return Task.FromResult<IContentMetadata?>(null);
        entry.Metadata = entry.Metadata with { Deleted = null };
        return Task.FromResult<IContentMetadata?>(entry.Metadata);
    }

    public Task<IContentMetadata?> UpdateMetadataAsync(ContentMetadata metadata, UpdateContentMetadataOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(metadata);
        ArgumentNullException.ThrowIfNull(options);
        var entry = Find(metadata.Key);
        if (entry is null) return Task.FromResult<IContentMetadata?>(null);
        // Only Container and Owner are taken over; key, content type and deletion time stay as
        // stored. A soft-deleted item is not found and gives null.
        entry.Metadata = entry.Metadata with { Container = metadata.Container, Owner = metadata.Owner };
        return Task.FromResult<IContentMetadata?>(entry.Metadata);
    }

    public Task<IContentMetadata> CopyAsync(string key, CopyContentOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(options);
        // The options are validated against their data annotations, all properties included; an
        // invalid value throws ValidationException before anything is copied.
        Validator.ValidateObject(options, new ValidationContext(options), true);
        PublishDue();
        var source = Find(key, options.AllowDeleted) ?? throw NotFound(key);
        // The copy gets a new GUID key and is never soft-deleted; LastVersion is carried over so
        // its next version continues the copied numbering.
        var copy = new Entry(source.Metadata with
        {
            Key = Guid.NewGuid().ToString("N"),
            Container = options.Container ?? source.Metadata.Container,
            Owner = options.Owner ?? source.Metadata.Owner,
            Deleted = null,
        }) { LastVersion = source.LastVersion };
        // Without KeepPublishedStatus every version becomes Draft, Scheduled and Previous ones
        // too; their publish times are kept.
        copy.Versions.AddRange(source.Versions.Select(v => options.KeepPublishedStatus ? v : v with { Status = VersionStatus.Draft }));
        _entries.Add(copy);
        return Task.FromResult<IContentMetadata>(copy.Metadata);
    }

    public Task<IPagedEnumerable<IContentMetadata>> GetPathAsync(string key, GetPathOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(options);
        var path = new List<IContentMetadata>();
        // Walks up the Container links, inserting each entry at the front, so c in b in a gives a,
        // b, c. It stops at a container key that is not found, or at metadata already in the path,
        // which ends a cycle.
        for (var entry = Find(key, allowDeleted: true) ?? throw NotFound(key);
             entry is not null && !path.Contains(entry.Metadata);
             entry = entry.Metadata.Container is { } container ? Find(container, allowDeleted: true) : null)
        {
            path.Insert(0, entry.Metadata);
        }
        return Task.FromResult<IPagedEnumerable<IContentMetadata>>(new PagedEnumerable<IContentMetadata>(path, options));
    }

    public Task<IPagedEnumerable<IContentMetadata>> ListItemsAsync(string key, ListItemsOptions options, CancellationToken cancellationToken = default)
        => Task.FromResult(ListLinked(key, m => m.Container, options));

    public Task<IPagedEnumerable<IContentMetadata>> ListAssetsAsync(string key, ListItemsOptions options, CancellationToken cancellationToken = default)
        => Task.FromResult(ListLinked(key, m => m.Owner, options));

    public Task<IPagedEnumerable<IContentItem>> ListVersionsAsync(ListContentOptions options, CancellationToken cancellationToken = default)
        => Task.FromResult(ListVersions(null, options));

    public Task<IPagedEnumerable<IContentItem>> ListVersionsAsync(string key, ListContentOptions options, CancellationToken cancellationToken = default)
        => Task.FromResult(ListVersions(key ?? throw new ArgumentNullException(nameof(key)), options));

    private IPagedEnumerable<IContentMetadata> ListLinked(string key, Func<ContentMetadata, string?> link, ListItemsOptions options)
    {
        ArgumentNullException.ThrowIfNull(options);
        if (Find(key, allowDeleted: true) is null) throw NotFound(key);
        // A non-deleted entry is listed when NonDeleted is set or Deleted is not; a soft-deleted
        // one only when Deleted is set. So both unset gives non-deleted entries only, and Deleted
        // alone gives soft-deleted ones only.
        var items = _entries.Select(e => e.Metadata).Where(m => link(m) == key
            && In(options.ContentTypes, m.ContentType)
            && (m.Deleted is null ? options.NonDeleted || !options.Deleted : options.Deleted));
        return new PagedEnumerable<IContentMetadata>(items, options);
    }

    private IPagedEnumerable<IContentItem> ListVersions(string? key, ListContentOptions options)
    {
        ArgumentNullException.ThrowIfNull(options);
        PublishDue();
        // A soft-deleted key passes this check but its entry is filtered out below, so its listing
        // is empty rather than an error.
        if (key is not null && Find(key, allowDeleted: true) is null) throw NotFound(key);
        var versions = _entries
            .Where(e => e.Metadata.Deleted is null && (key is null || e.Metadata.Key == key))
            .SelectMany(e => e.Versions
                .Where(v => In(options.Locales, v.Locale) && In(options.Statuses, v.Status))
                .Select(v => Read(e, v)));
        return new PagedEnumerable<IContentItem>(versions, options);
    }

    /// <summary>
    /// The type must exist even when validation is skipped. Properties the type defines but the
    /// content leaves out are not required, and a null value passes both format and pattern.
    /// </summary>
    private async Task CheckAsync(string contentType, IDictionary<string, string?> properties, bool skipValidation, CancellationToken cancellationToken)
    {
        if (!await _contentTypes.ExistsAsync(contentType, cancellationToken))
        {
            throw new InvalidContentTypeException($"The content type '{contentType}' does not exist.");
        }
        if (skipValidation) return;

        var type = await _contentTypes.GetAsync(contentType, cancellationToken);
        foreach (var (name, value) in properties)
        {
            if (!type.Properties.TryGetValue(name, out var definition))
            {
                throw new InvalidPropertyFormatException($"The property '{name}' is not defined by the content type '{contentType}'.");
            }
            // Regex.IsMatch finds the pattern anywhere in the value unless it is anchored, so
            // "[0-9]" accepts "a1".
            if (value is not null && (!Fits(definition.Format, value) || definition.Pattern is not null && !Regex.IsMatch(value, definition.Pattern)))
            {
                throw new InvalidPropertyFormatException($"The value of the property '{name}' does not fit its format '{definition.Format}' or its pattern.");
            }
        }
    }

    /// <summary>
    /// Values are parsed with the invariant culture; any other format, such as "string", accepts
    /// every value. Example: "5" fits "integer", while "5.0" does not but fits "float".
    /// </summary>
    private static bool Fits(string format, string value) => format switch
    {
        "integer" => long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out _),
        "float" => double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out _),
        "boolean" => bool.TryParse(value, out _),
        "dateTime" => DateTimeOffset.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out _),
        _ => true,
    };

    private IContentItem AddVersion(Entry entry, ContentItem content)
    {
        // LastVersion only grows, so numbers are not reused: with versions 1, 2 and 3 and version
        // 3 removed, the next one is "4".
        entry.Versions.Add(content with
        {
            Version = (++entry.LastVersion).ToString(CultureInfo.InvariantCulture),
            Properties = new Dictionary<string, string?>(content.Properties),
        });
        // The status goes through SetStatus, so adding a Published version turns the Published one
        // in its locale into Previous.
        SetStatus(entry, entry.Versions.Count - 1, content.Status, content.DelayPublishUntil);
        return Read(entry, entry.Versions[^1]);
    }

    /// <summary>
    /// Versions are handled in list order, so when two due versions share a locale the later one
    /// ends Published and the earlier one Previous; soft-deleted entries are included.
    /// </summary>
    private void PublishDue()
    {
        foreach (var entry in _entries)
        {
            for (var i = 0; i < entry.Versions.Count; i++)
            {
                if (entry.Versions[i] is { Status: VersionStatus.Scheduled } due && due.DelayPublishUntil <= DateTimeOffset.UtcNow)
                {
                    SetStatus(entry, i, VersionStatus.Published, due.DelayPublishUntil);
                }
            }
        }
    }

    /// <summary>
    /// Publishing turns every other Published version in the same locale into Previous; any other
    /// status changes only the named version. Example: en versions 1 Published and 2 Draft,
    /// publishing 2 leaves 1 Previous and 2 Published.
    /// </summary>
    private static void SetStatus(Entry entry, int index, VersionStatus status, DateTimeOffset? delayPublishUntil)
    {
        var versions = entry.Versions;
        for (var i = 0; status == VersionStatus.Published && i < versions.Count; i++)
        {
            if (i != index && versions[i].Status == VersionStatus.Published && versions[i].Locale == versions[index].Locale)
            {
                versions[i] = versions[i] with { Status = VersionStatus.Previous };
            }
        }
        versions[index] = versions[index] with { Status = status, DelayPublishUntil = delayPublishUntil };
    }

    /// <summary>
    /// The version that the reference names, or without a version the current one.
    /// </summary>
    private static ContentItem? Named(Entry entry, ContentReference reference)
    {
        if (reference.Version is not null) return entry.Versions.Find(v => Matches(v, reference));
        var versions = entry.Versions.Where(v => Matches(v, reference)).ToList();
        // The current version is the first Published one in the list, else the newest; with no
        // locale given this can come from any locale.
        return versions.Find(v => v.Status == VersionStatus.Published) ?? versions.LastOrDefault();
    }

    private static bool Matches(ContentItem version, ContentReference reference)
        => (reference.Locale is null || version.Locale == reference.Locale) && (reference.Version is null || version.Version == reference.Version);

    /// <summary>
    /// A null or empty filter lets every value through.
    /// </summary>
    private static bool In<T>(IEnumerable<T>? filter, T value) => filter is null || !filter.Any() || filter.Contains(value);

    /// <summary>
    /// Metadata fields come from the entry, so a soft delete or metadata update shows in every
    /// version read; the properties are copied so callers cannot change the stored dictionary.
    /// </summary>
    private static ContentItem Read(Entry entry, ContentItem version) => version with
    {
        Key = entry.Metadata.Key,
        ContentType = entry.Metadata.ContentType,
        Container = entry.Metadata.Container,
        Owner = entry.Metadata.Owner,
        Deleted = entry.Metadata.Deleted,
        Properties = new Dictionary<string, string?>(version.Properties),
    };

    private Entry? Find(string key, bool allowDeleted = false)
    {
        ArgumentNullException.ThrowIfNull(key);
        return _entries.Find(e => e.Metadata.Key == key && (allowDeleted || e.Metadata.Deleted is null));
    }

    private static KeyNotFoundException NotFound(string key) => new($"The content '{key}' was not found.");

    /// <summary>
    /// Metadata is replaced whole on each change; LastVersion is the highest version number handed
    /// out for this key.
    /// </summary>
    private sealed class Entry(ContentMetadata metadata)
    {
        public ContentMetadata Metadata { get; set; } = metadata;
        public List<ContentItem> Versions { get; } = new();
        public int LastVersion { get; set; }
    }
}
