namespace Turkey {
	using UnityEngine;

	/// <summary>
	/// Blown neighbor.
	/// This class manages what happens when a block adjacent blown brick.
	/// Holds block card.
	/// </summary>
	public class BlownNeighbor {
		public int BlowTier;
		public BrickTypeEnum BrickType;
		public int BrickId;
		public int Xpos;
		public int Ypos;
		public int SourceBrick;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Turkey.BlownNeighbor"/> class.
		/// </summary>
		/// <param name="tier">Tier.</param>
		/// <param name="brickType">Brick type.</param>
		/// <param name="brickId">Brick identifier.</param>
		/// <param name="yPos">Y position.</param>
		/// <param name="xPos">X position.</param>
		/// <param name="sourceBrick">Source brick.</param>
		public BlownNeighbor (int tier, BrickTypeEnum brickType, int brickId, int yPos, int xPos, int sourceBrick) {
			// Note that y comes before x in the parameter list.
			BlowTier = tier;
			BrickType = brickType;
			BrickId = brickId;
			Ypos = yPos;
			Xpos = xPos;
			SourceBrick = sourceBrick;
		}
	
		/// <summary>
		/// Gets the middle point.
		/// </summary>
		/// <returns>The middle point.</returns>
		public Vector2 GetMiddlePoint () {
			// The brick is found by using its id as the object name, so it must still be in the
			// scene.
			GameObject go = GameObject.Find(BrickId.ToString ());
			return new Vector2(go.transform.position.x, go.transform.position.y);
		}
	
		/// <summary>
		/// Casts the thunder.
		/// </summary>
		public void CastThunder () {
			// A brick that is its own source gets no bolt.
			if (BrickId != SourceBrick) {
				Transform sourceTransform = GameObject.Find (SourceBrick.ToString ()).transform;
				Transform destTransform = GameObject.Find (BrickId.ToString ()).transform;
			
				// Both ends are shifted right by half the collider width. Using the same offset on
				// each end keeps the bolt's brick-to-brick direction.
				Vector3 a = sourceTransform.position + new Vector3(sourceTransform.GetComponent<BoxCollider>().size.x/2, 0, 0);
				Vector3 b = destTransform.position + new Vector3(destTransform.GetComponent<BoxCollider>().size.x/2, 0, 0);
				Transform finalObj = GameObject.Instantiate(SingletonManager.Instance.Main.Effect_Thunder, Vector3.one, Quaternion.identity);
				Vector3 dif = b - a;
				// The prefab is stretched along x to the gap length and turned by atan2. For
				// example, a gap of (3,4) gives length 5 and about 53 degrees. It is then placed
				// at the midpoint, moved 2.5 units along negative z.
				finalObj.localScale = new Vector3(dif.magnitude, 1, 1);
				finalObj.rotation = Quaternion.Euler(0, 0, Mathf.Rad2Deg * Mathf.Atan2(dif.y, dif.x));
				finalObj.position = (a + b)/2 + new Vector3(0,0,-2.5F);
			}
		}
	}
}
