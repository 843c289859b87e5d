/*
 * Defines the storage contract for content as an interface whose required members each take an
 * explicit options record. Default-implemented overloads fill in the shared Default options, or
 * build a ContentReference from a key, locale or version, and then forward to those members. An
 * implementer writes only the option-taking members, and every convenience overload, PublishAsync
 * included, runs through them. Most defaults are not async, so their argument checks throw at call
 * time rather than inside the returned task. The key-based delete is the one default that chains
 * two calls: it looks up metadata first and deletes only if that finds something.
 */
using Dalnonix.Cms.Preview1.Content.Models;
using System.ComponentModel;

namespace Dalnonix.Cms.Preview1.Content
{
    public interface IContentRepository
    {
        /// <summary>
        /// Copying returns the new item's metadata, not the full item. The overload below passes
        /// CopyContentOptions.Default, which sets no container or owner and keeps neither deleted
        /// sources nor published status.
        /// </summary>
        Task<IContentMetadata> CopyAsync(string key, CopyContentOptions options, CancellationToken cancellationToken = default);
        Task<IContentMetadata> CopyAsync(string key, CancellationToken cancellationToken = default)
            => CopyAsync(key, CopyContentOptions.Default, cancellationToken);
        Task<IContentItem> CreateAsync(ContentItem content, CreateContentOptions options, CancellationToken cancellationToken = default);
        Task<IContentItem> CreateAsync(ContentItem content, CancellationToken cancellationToken = default)
            => CreateAsync(content, CreateContentOptions.Default, cancellationToken);
        Task<IContentItem> CreateVersionAsync(ContentItem content, CreateVersionOptions options, CancellationToken cancellationToken = default);
        Task<IContentItem> CreateVersionAsync(ContentItem content, CancellationToken cancellationToken = default)
            => CreateVersionAsync(content, CreateVersionOptions.Default, cancellationToken);
        /// <summary>
        /// EditorBrowsable only hides this from IntelliSense; it is still the delete that
        /// implementers write. Every other delete overload ends here with a ContentReference naming
        /// a key and, optionally, a locale or version.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Task<IContentItem?> DeleteAsync(ContentReference reference, DeleteContentOptions options, CancellationToken cancellationToken = default);
        [EditorBrowsable(EditorBrowsableState.Never)]
        Task<IContentItem?> DeleteAsync(ContentReference reference, CancellationToken cancellationToken = default)
            => DeleteAsync(reference, DeleteContentOptions.Default, cancellationToken);
        /// <summary>
        /// Fetches metadata before deleting so it has something to return, since the delete itself
        /// yields an IContentItem. AllowDeleted follows permanent, so a permanent delete can still
        /// find an item that was already soft-deleted. A soft delete of such an item finds nothing
        /// and returns null without calling delete. Example: with permanent true on a soft-deleted
        /// key, the lookup finds metadata, the delete runs, and the pre-delete metadata is
        /// returned.
        /// </summary>
        async Task<IContentMetadata?> DeleteAsync(string key, bool permanent, CancellationToken cancellationToken = default)
        {
            ArgumentNullException.ThrowIfNull(key);
            var metadata = await GetMetadataAsync(key, new GetContentMetadataOptions { AllowDeleted = permanent }, cancellationToken);

            if (metadata != null)
            {
                var reference = new ContentReference(key);

                var deleted = await DeleteAsync(reference, new DeleteContentOptions { Permanent = permanent }, cancellationToken);
                // A null from the delete means nothing was removed, so the earlier metadata is
                // withheld.
                if (deleted == null) return null;
            }

            return metadata;
        }

        /// <summary>
        /// DeleteContentOptions.Default leaves Permanent false, so this overload never deletes
        /// permanently.
        /// </summary>
        Task<IContentMetadata?> DeleteAsync(string key, CancellationToken cancellationToken = default)
            => DeleteAsync(key, permanent: DeleteContentOptions.Default.Permanent, cancellationToken);

        /// <summary>
        /// Not async, so the null and empty checks throw straight to the caller instead of faulting
        /// the returned task.
        /// </summary>
        Task<IContentItem?> DeleteLocaleAsync(string key, string locale, CancellationToken cancellationToken = default)
        {
            ArgumentNullException.ThrowIfNull(key);
            ArgumentNullException.ThrowIfNull(locale);
            // An empty locale is rejected because, as the message says, whole-item deletes go
            // through the key-only overload.
            if (locale.Length == 0)
            {
                throw new ArgumentException("Please provide a locale when deleting a content locale or call method with only the content key to delete the content item.", nameof(locale));
            }

            var reference = new ContentReference(key, locale);
            return DeleteAsync(reference, DeleteContentOptions.Default, cancellationToken);
        }

        Task<IContentItem?> DeleteVersionAsync(string key, string version, CancellationToken cancellationToken = default)
        {
            ArgumentNullException.ThrowIfNull(key);
            // Both null and empty versions raise ArgumentException here, whereas a null key raises
            // ArgumentNullException.
            if (string.IsNullOrEmpty(version))
            {
                throw new ArgumentException("Please provide a version when deleting a content version or call method with only the content key to delete the content item.", nameof(version));
            }

            var reference = new ContentReference(key) { Version = version };
            return DeleteAsync(reference, DeleteContentOptions.Default, cancellationToken);
        }

        Task<bool> ExistsAsync(ContentReference reference, CancellationToken cancellationToken = default);
        /// <summary>
        /// The throw expressions run while the reference is built, so a null key or locale throws
        /// before ExistsAsync is reached and before any task exists.
        /// </summary>
        Task<bool> ExistsAsync(string key, string locale, CancellationToken cancellationToken = default)
            => ExistsAsync(new ContentReference(key ?? throw new ArgumentNullException(nameof(key)), locale ?? throw new ArgumentNullException(nameof(locale))), cancellationToken);
        Task<bool> ExistsAsync(string key, CancellationToken cancellationToken = default)
            => ExistsAsync(new ContentReference(key ?? throw new ArgumentNullException(nameof(key))), cancellationToken);

        [EditorBrowsable(EditorBrowsableState.Never)]
        Task<IContentItem?> GetAsync(ContentReference reference, GetContentOptions options, CancellationToken cancellationToken = default);
        Task<IContentItem?> GetAsync(ContentReference reference, CancellationToken cancellationToken = default)
            => GetAsync(reference, GetContentOptions.Default, cancellationToken);
        /// <summary>
        /// Unlike the reference overload, this one checks key and locale for null itself before it
        /// builds the reference.
        /// </summary>
        Task<IContentItem?> GetAsync(string key, string locale, CancellationToken cancellationToken = default)
            => GetAsync(new ContentReference(key ?? throw new ArgumentNullException(nameof(key)), locale ?? throw new ArgumentNullException(nameof(locale))), GetContentOptions.Default, cancellationToken);
        Task<IContentMetadata?> GetMetadataAsync(string key, GetContentMetadataOptions options, CancellationToken cancellationToken = default);
        Task<IContentMetadata?> GetMetadataAsync(string key, CancellationToken cancellationToken = default)
            => GetMetadataAsync(key, GetContentMetadataOptions.Default, cancellationToken);
        Task<IPagedEnumerable<IContentMetadata>> GetPathAsync(string key, GetPathOptions options, CancellationToken cancellationToken = default);
        Task<IPagedEnumerable<IContentMetadata>> GetPathAsync(string key, CancellationToken cancellationToken = default)
            => GetPathAsync(key, GetPathOptions.Default, cancellationToken);

        Task<IPagedEnumerable<IContentMetadata>> ListAssetsAsync(string key, ListItemsOptions options, CancellationToken cancellationToken = default);
        Task<IPagedEnumerable<IContentMetadata>> ListAssetsAsync(string key, CancellationToken cancellationToken = default)
            => ListAssetsAsync(key, ListItemsOptions.Default, cancellationToken);

        Task<IPagedEnumerable<IContentMetadata>> ListItemsAsync(string key, ListItemsOptions options, CancellationToken cancellationToken = default);
        Task<IPagedEnumerable<IContentMetadata>> ListItemsAsync(string key, CancellationToken cancellationToken = default)
            => ListItemsAsync(key, ListItemsOptions.Default, cancellationToken);
        /// <summary>
        /// This overload takes no key, so its options alone define the listing. The key-only
        /// overload passes ListContentOptions.Default: Published versions only, Skip 0, Take 20.
        /// </summary>
        Task<IPagedEnumerable<IContentItem>> ListVersionsAsync(ListContentOptions options, CancellationToken cancellationToken = default);
        Task<IPagedEnumerable<IContentItem>> ListVersionsAsync(string key, ListContentOptions options, CancellationToken cancellationToken = default);
        Task<IPagedEnumerable<IContentItem>> ListVersionsAsync(string key, CancellationToken cancellationToken = default)
            => ListVersionsAsync(key, ListContentOptions.Default, cancellationToken);
        /// <summary>
        /// The two-argument constructor replaces the Published initializer with null. This overload
        /// therefore sends Statuses null together with a single-locale filter, and paging stays at
        /// Skip 0, Take 20.
        /// </summary>
        Task<IPagedEnumerable<IContentItem>> ListVersionsAsync(string key, string locale, CancellationToken cancellationToken = default)
            => ListVersionsAsync(key, new ListContentOptions(null, null) { Locales = new[] { locale ?? throw new ArgumentNullException(nameof(locale)) } }, cancellationToken);
        [EditorBrowsable(EditorBrowsableState.Never)]
        Task<IContentMetadata?> UndeleteAsync(string key, UndeleteContentOptions options, CancellationToken cancellationToken = default);
        Task<IContentMetadata?> UndeleteAsync(string key, CancellationToken cancellationToken = default)
            => UndeleteAsync(key, UndeleteContentOptions.Default, cancellationToken);
        [EditorBrowsable(EditorBrowsableState.Never)]
        Task<IContentMetadata?> UpdateMetadataAsync(ContentMetadata metadata, UpdateContentMetadataOptions options, CancellationToken cancellationToken = default);
        Task<IContentMetadata?> UpdateMetadataAsync(ContentMetadata metadata, CancellationToken cancellationToken = default)
            => UpdateMetadataAsync(metadata, UpdateContentMetadataOptions.Default, cancellationToken);
        Task<IContentItem?> UpdateVersionAsync(ContentItem content, UpdateVersionOptions options, CancellationToken cancellationToken = default);
        Task<IContentItem?> UpdateVersionAsync(ContentItem content, CancellationToken cancellationToken = default)
            => UpdateVersionAsync(content, UpdateVersionOptions.Default, cancellationToken);
        /// <summary>
        /// Both PublishAsync overloads below go through this member, and the options carry only an
        /// optional publish delay.
        /// </summary>
        Task<IContentItem> UpdateVersionStatusAsync(ContentReference reference, VersionStatus status, UpdateContentStatusOptions options, CancellationToken cancellationToken = default);
        Task<IContentItem> UpdateVersionStatusAsync(ContentReference reference, VersionStatus status, CancellationToken cancellationToken = default)
             => UpdateVersionStatusAsync(reference, status, UpdateContentStatusOptions.Default, cancellationToken);
        /// <summary>
        /// Immediate publish: Published status with no delay.
        /// </summary>
        Task<IContentItem> PublishAsync(ContentReference reference, CancellationToken cancellationToken = default)
            => UpdateVersionStatusAsync(reference, VersionStatus.Published, UpdateContentStatusOptions.Default, cancellationToken);
        /// <summary>
        /// Scheduled publish: the status is Scheduled and DelayPublishUntil is set. The object
        /// initializer overrides the null given to the constructor, so the result is the same as
        /// passing the date to the constructor.
        /// </summary>
        Task<IContentItem> PublishAsync(ContentReference reference, DateTimeOffset delayPublishUntil, CancellationToken cancellationToken = default)
            => UpdateVersionStatusAsync(reference, VersionStatus.Scheduled, new UpdateContentStatusOptions(null) { DelayPublishUntil = delayPublishUntil }, cancellationToken);
    }
}
