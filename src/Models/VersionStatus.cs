/*
 * The states a content version moves through: a draft, published now, scheduled for later, or
 * replaced by a newer published version.
 */
namespace Dalnonix.Cms.Preview1.Content.Models;

/// <summary>
/// The status of one content version.
/// </summary>
public enum VersionStatus
{
    Draft,
    Published,
    Scheduled,
    Previous
}
