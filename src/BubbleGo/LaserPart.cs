/*
 * Holds one laser segment's fade group, image and length, which LaserTip sets and reads.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BubbleGo
{
	public class LaserPart : EXMonoBehaviour
	{
		public CanvasGroup partCG;
		public RectTransform partImage;
		public float maxLength = 0;
	}
}
