/*
 * One line of bricks, stored as a single IndexValues string attribute.
 */
using System.Xml.Serialization;
using Turkey;

namespace Turkey
{
    [XmlTypeAttribute(TypeName = "BrickLine")]
    public class BrickLine
    {
        [XmlAttribute]
        public string IndexValues { get; set; }
    }
}
