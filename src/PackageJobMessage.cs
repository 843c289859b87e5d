namespace Dalnonix.Cms.Preview1.Content;
/// <summary>
/// Represents a log created for package job.
/// </summary>
/// <param name="Section">Where this message is coming from.</param>
/// <param name="Message">Actual messages about the process/operation.</param>
/// <param name="Identifier">Content identifier that is related to <paramref name="Section" /></param>
public record PackageJobMessage(string Section, string Message, string? Identifier = default);
