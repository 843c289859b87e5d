/*
 * Options for status changes, carrying an optional delay before publishing; Default holds no
 * delay.
 */
using Dalnonix.Cms.Preview1.Content.Models;

namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// Options for <see cref="IContentRepository.UpdateStatusAsync(Models.Content,string,VersionStatus,UpdateContentStatusOptions?,CancellationToken)" />.
/// </summary>
public record UpdateContentStatusOptions(DateTimeOffset? DelayPublishUntil = null)
{
    public DateTimeOffset? DelayPublishUntil {
        get => _delayDate;
        init => _delayDate = value;
    }

    public static readonly UpdateContentStatusOptions Default = new ();

    /// <summary>
    /// Captures the positional parameter, so both the constructor and the init setter write this
    /// one field.
    /// </summary>
    private readonly DateTimeOffset? _delayDate = DelayPublishUntil;
}
