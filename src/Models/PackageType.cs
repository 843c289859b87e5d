/*
 * The package formats a package handler knows: its own JSON manifest, and legacy data that can
 * only be imported.
 */
namespace Dalnonix.Cms.Preview1.Content.Models;

/// <summary>
/// The format of a package stream.
/// </summary>
public enum PackageType
{
    Json,
    EpiserverData
}
