/*
 * Describes one level for XML serialization: its bricks, colors, targets and brick lines become
 * child lists, and its four integer settings become attributes of a LevelItem element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Turkey
{
	[XmlType("LevelItem")]
	public class LevelItem
	{
		public List<Brick> BrickList { get; set; }

		[XmlAttribute]
		public int LevelNo { get; set; }

		[XmlAttribute]
		public int TutorialLevel { get; set; }

		[XmlAttribute]
		public int TargetMoveCount { get; set; }

		[XmlAttribute]
		public int TargetLevelUpScore { get; set; }

		public List<TargetItem> TargetList { get; set; }

		public List<ColorItem> ColorList { get; set; }

		public List<BrickLine> BrickSetup { get; set; }
	}
}
