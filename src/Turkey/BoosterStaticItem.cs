/*
 * One booster's static settings read from XML attributes: its name, refill time in seconds and
 * refill cost.
 */
using System.Xml.Serialization;

namespace Turkey
{
    [XmlTypeAttribute(TypeName = "BoosterStaticItem")]
    public class BoosterStaticItem
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public int RefreshSeconds { get; set; }

        [XmlAttribute]
        public int RefreshCost { get; set; }
    }
}
