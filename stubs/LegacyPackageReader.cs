/*
 * STAND-IN: this is not the converter of the legacy data format, which is not rebuilt here. It
 * reads only a small XML layout into a Manifest, so that the legacy-data import overloads of
 * IPackageHandler run through the same import as JSON packages:
 *   <package>
 *     <contentType key="" baseType=""><property name="" format=""/></contentType>
 *     <content key="" contentType="" locale="" displayName=""><property name="">value</property></content>
 *   </package>
 */
using System.Xml.Linq;
using Dalnonix.Cms.Preview1.Content.Models;
using Dalnonix.Cms.Preview1.Content.Models.PropertyDefinitions;

namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// Stand-in reader of legacy data packages.
/// </summary>
internal static class LegacyPackageReader
{
    public static Manifest Read(Stream stream)
    {
        var package = XDocument.Load(stream).Root ?? throw new InvalidDataException("The package has no root element.");
        return new Manifest
        {
            ContentTypes = package.Elements("contentType").Select(type => new ContentType
            {
                Key = Attribute(type, "key"),
                BaseType = Attribute(type, "baseType"),
                Properties = type.Elements("property").ToDictionary(p => Attribute(p, "name"), p => new PropertyDefinition { Format = Attribute(p, "format") }),
            }).ToList(),
            ContentItems = package.Elements("content").Select(content => new ContentItem
            {
                Key = Attribute(content, "key"),
                ContentType = Attribute(content, "contentType"),
                Locale = Attribute(content, "locale"),
                DisplayName = Attribute(content, "displayName"),
                Properties = content.Elements("property").ToDictionary(p => Attribute(p, "name"), p => (string?)p.Value),
            }).ToList(),
        };
    }

    private static string Attribute(XElement element, string name) => (string?)element.Attribute(name) ?? string.Empty;
}
