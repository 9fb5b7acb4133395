/*
 * XML root that holds the list of per-booster static settings.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Turkey
{
    [XmlRootAttribute("BoosterStatic")] 
    public class BoosterStatic
    {
        [XmlElement]
        public List<BoosterStaticItem> BoosterStaticItem { get; set; }
    }
}
