/*
 * The states of a package job: running until it ends, then completed or faulted by its errors.
 */
namespace Dalnonix.Cms.Preview1.Content.Models;

/// <summary>
/// The status of a <see cref="PackageJob"/>.
/// </summary>
public enum PackageJobStatus
{
    Running,
    Completed,
    Faulted
}
