/*
 * The rule for content keys: the current version only supports keys formatted as a GUID.
 */
namespace Dalnonix.Cms.Preview1.Content.Models;

/// <summary>
/// Checks content keys.
/// </summary>
public static class ContentKey
{
    public static bool IsValid(string? key) => Guid.TryParse(key, out _);
}
