/*
 * XML shapes for challenge levels, read through XmlSerializer. A ChLevels root holds level items.
 * Each item carries its number and move target as attributes, and its bricks, colour weights,
 * brick rows, target bundles and weighted characteristics as child elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Turkey
{
		[XmlRoot ("ChLevels")]
		public class ChLevels
		{
				/// <summary>
				/// XmlElement on the list makes each level a direct child of the root, with no
				/// wrapping element.
				/// </summary>
				[XmlElement]
				public List<ChLevelItem> LevelListItem {
						get;
						set;
				}

				/// <summary>
				/// XmlSerializer needs this public parameterless constructor.
				/// </summary>
				public ChLevels ()
				{
				}
		}

		[XmlType (TypeName="ChLevelItem")]
		public class ChLevelItem
		{
				/// <summary>
				/// A list without XmlElement is written as a wrapper element named after the
				/// property, holding one element per item.
				/// </summary>
				public List<Brick> BrickList {
						get;
						set;
				}

				[XmlAttribute]
				public int LevelNo {
						get;
						set;
				}

				[XmlAttribute]
				public int TargetMoveCount {
						get;
						set;
				}

				public List<ColorItem> ColorList {
						get;
						set;
				}

				public List<BrickLine> BrickSetup {
						get;
						set;
				}
				public ChTargetItem ChTargetItem {
						get;
						set;
				}
				public List<ChCharacteristic> ChCharacteristicList {
						get;
						set;
				}
		}

		[XmlType (TypeName="ChCharacteristic")]
		public class ChCharacteristic
		{
				[XmlAttribute]
				public string targetType {
						get;
						set;
				}

				[XmlAttribute]
				public int Probability {
						get;
						set;
				}
		}
		[XmlType (TypeName="ChTargetItem")]
		public class ChTargetItem
		{
				[XmlElement]
				public List<TargetBundle> TargetBundle {
						get;
						set;
				}
		}
}
