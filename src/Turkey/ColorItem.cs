/*
 * XML entry pairing a colour id with its Probability, both stored as attributes.
 */
using System.Xml.Serialization;

namespace Turkey
{

		[XmlType (TypeName="ColorItem")]
		public class ColorItem
		{
				[XmlAttribute]
				public int ColorId { get; set; }

				[XmlAttribute]
				public int Probability { get; set; }
		}
}
