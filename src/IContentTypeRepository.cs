/*
 * Contract for reading, listing, creating, updating, deleting and checking content type
 * definitions. Implementers supply the members that take an options record. The shorter overloads
 * are default interface methods that forward to those members with each options type's Default
 * instance.
 */
using System.ComponentModel;
using Dalnonix.Cms.Preview1.Content.Models;

namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// Repository for reading and updating <see cref="IContentType">content type</see> definitions.
/// </summary>
public interface IContentTypeRepository
{
    /// <summary>
    /// Hidden from IntelliSense so callers see the shorter overload, which forwards here with
    /// GetContentTypeOptions.Default.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    Task<IContentType> GetAsync(string key, GetContentTypeOptions options, CancellationToken cancellationToken = default);

    /// <summary>
    /// Also reached by the parameterless ListAsync below, which passes
    /// ListContentTypeOptions.Default.
    /// </summary>
    Task<IPagedEnumerable<IContentType>> ListAsync(ListContentTypeOptions options, CancellationToken cancellationToken = default);

    [EditorBrowsable(EditorBrowsableState.Never)]
    Task<IContentType> CreateAsync(ContentType contentType, CreateContentTypeOptions options, CancellationToken cancellationToken = default);

    Task<IContentType> UpdateAsync(ContentType contentType, UpdateContentTypeOptions options, CancellationToken cancellationToken = default);

    [EditorBrowsable(EditorBrowsableState.Never)]
    Task<IContentType> DeleteAsync(string key, DeleteContentTypeOptions options, CancellationToken cancellationToken = default);

    /// <summary>
    /// Has no options overload and no default body, so every implementer must provide it.
    /// </summary>
    Task<bool> ExistsAsync(string key, CancellationToken cancellationToken = default);

    /// <summary>
    /// Implementers may override this default body; if they don't, it calls the options overload
    /// above.
    /// </summary>
    Task<IContentType> GetAsync(string key, CancellationToken cancellationToken = default)
        => GetAsync(key, GetContentTypeOptions.Default, cancellationToken);

    Task<IPagedEnumerable<IContentType>> ListAsync(CancellationToken cancellationToken = default)
        => ListAsync(ListContentTypeOptions.Default, cancellationToken);

    Task<IContentType> CreateAsync(ContentType contentType, CancellationToken cancellationToken = default)
        => CreateAsync(contentType, CreateContentTypeOptions.Default, cancellationToken);

    Task<IContentType> UpdateAsync(ContentType contentType, CancellationToken cancellationToken = default)
        => UpdateAsync(contentType, UpdateContentTypeOptions.Default, cancellationToken);

    Task<IContentType> DeleteAsync(string key, CancellationToken cancellationToken = default)
        => DeleteAsync(key, DeleteContentTypeOptions.Default, cancellationToken);
}
