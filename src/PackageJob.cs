/*
 * Holds one package job's key, status, creation time and three message sequences (outcomes,
 * warnings and errors), and turns them into an ImportPackageResult. The message properties start
 * empty and can be replaced. ToImportPackageResult copies each sequence into a new list of
 * ImportPackageMessage when it is called, so later reassignment of the job's properties does not
 * change that result.
 */
namespace Dalnonix.Cms.Preview1.Content;
/// <summary>
/// Represents package's job.
/// </summary>
public class PackageJob
{
    /// <summary>
    /// Format of the guid.
    /// </summary>
    private const string Format = "N";

    /// <summary>
    /// Messages logged by outcome section.
    /// </summary>
    public IEnumerable<PackageJobMessage> Outcomes { get; set; } = Enumerable.Empty<PackageJobMessage>();
    /// <summary>
    /// Messages logged by error section.
    /// </summary>
    public IEnumerable<PackageJobMessage> Errors { get; set; } = Enumerable.Empty<PackageJobMessage>();
    /// <summary>
    /// Messages logged by warning section.
    /// </summary>
    public IEnumerable<PackageJobMessage> Warnings { get; set; } = Enumerable.Empty<PackageJobMessage>();
    /// <summary>
    /// Initializes an instance of <see cref="PackageJob" />.
    /// </summary>
    /// <param name="key">The unique identifier for this job.</param>
    public PackageJob(string key) => Key = key;
    /// <summary>
    /// Unique identifier for this job.
    /// </summary>
    public string Key { get; init; }
    /// <summary>
    /// Current status of this job.
    /// </summary>
    public Models.PackageJobStatus Status { get; set; }
    /// <summary>
    /// Date and time in UTC that this job was created.
    /// </summary>
    public DateTimeOffset Created { get; init; }
    /// <summary>
    /// Accepts only a non-null, 32-character string that parses in the "N" format (hex digits
    /// without hyphens or braces) and is not Guid.Empty. For example, a 36-character hyphenated
    /// Guid fails the length check before parsing.
    /// </summary>
    internal static bool IsValidKey(string key) => key is not null && key.Length == 32 && Guid.TryParseExact(key, Format, out var guid) && guid != Guid.Empty;
    /// <summary>
    /// Both checks look at Status alone, so at most one of them is true and any other status gives
    /// false for both.
    /// </summary>
    internal bool IsFaulted() => Status is Models.PackageJobStatus.Faulted;
    internal bool IsCompleted() => Status is Models.PackageJobStatus.Completed;
    /// <summary>
    /// Gets import result.
    /// </summary>
    /// <returns></returns>
    public ImportPackageResult ToImportPackageResult() => new()
    {
        Warnings = Warnings.Select(e => new ImportPackageMessage(e.Section, e.Message, e.Identifier)).ToList(),
        Errors = Errors.Select(e => new ImportPackageMessage(e.Section, e.Message, e.Identifier)).ToList(),
        Outcomes = Outcomes.Select(e => new ImportPackageMessage(e.Section, e.Message, e.Identifier)).ToList(),
    };
}
