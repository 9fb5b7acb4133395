/*
 * Data record for one animation tracked by AnimTimingManager; the two-argument constructor sets
 * only id and type, leaving the rest default.
 */
namespace Turkey {
	using UnityEngine;

	public class AnimType {
		public int animId;
		public AnimTypeEnum animTypeEnum;
		public Vector2 MiddlePoint;
		public EffectTypeEnum effectTypeEnum;
		public bool EffectIsActive;
		public string idleAnimObjectId;
	
		public AnimType () {
		}

		public AnimType (int animationId, AnimTypeEnum animationTypeEnum) {
			animId = animationId;
			animTypeEnum = animationTypeEnum;
		}
	}
}
