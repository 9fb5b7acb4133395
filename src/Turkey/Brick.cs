/*
 * Brick data in three forms. Brick is read from XML and describes a brick kind by its probability
 * value, prefab name and list index, type and length. BrickFeature pairs a type with a Unity color
 * and a color id. BrickFeatureSerializable keeps only the type and color id and leaves out the
 * Unity color.
 */
using System;
using System.Xml.Serialization;

namespace Turkey
{
    [XmlTypeAttribute(TypeName = "Brick")]
    public class Brick
    {
        [XmlAttribute]
        public int Probability { get; set; }

        [XmlAttribute]
        public string PrefabVariableName { get; set; }

        [XmlAttribute]
        public int PrefabListIndex { get; set; }

        [XmlAttribute]
        public BrickTypeEnum BrickType { get; set; }

        [XmlAttribute]
        public int BrickLength { get; set; }

        /// <summary>
        /// With no XmlAttribute, XmlSerializer writes and reads this one as a child element rather
        /// than an attribute.
        /// </summary>
        public int ColorId { get; set; }

    }

    public class BrickFeature
    {

        private BrickTypeEnum _brickType;
        private UnityEngine.Color _brickColor;
        private int      _brickColorId;

        public BrickTypeEnum BrickType
        {
            get { return _brickType; }
            set { _brickType = value; }
        }
        public UnityEngine.Color BrickColor
        {
            get { return _brickColor; }
            set { _brickColor = value; }
        }
        public int BrickColorId
        {
            get { return _brickColorId; }
            set { _brickColorId = value; }
        }

        /// <summary>
        /// The color and its id are passed separately, so nothing here keeps the two in agreement.
        /// </summary>
        public BrickFeature(UnityEngine.Color  color, BrickTypeEnum BrickType , int colorId)
        {
            this._brickType = BrickType;
            this._brickColor = color; 
            this._brickColorId = colorId; 
        }

    }

    [Serializable]
    public class BrickFeatureSerializable
    {

        private BrickTypeEnum _brickType;
        private int _brickColorId;

        public BrickTypeEnum BrickType
        {
            get { return _brickType; }
            set { _brickType = value; }
        }

        public int BrickColorId
        {
            get { return _brickColorId; }
            set { _brickColorId = value; }
        }

        public BrickFeatureSerializable(BrickTypeEnum BrickType, int colorId)
        {
            this._brickType = BrickType;
            this._brickColorId = colorId;
        }
    }
}
