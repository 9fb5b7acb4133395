/*
 * Draws an aiming laser from the cannon that bounces off walls. For each laser part, Set casts a
 * centre ray and two rays offset by the ball size against layer 29. It keeps the nearest hit,
 * steps back so a ball would just touch the wall, reflects the direction, and stores turning
 * points, directions and lengths. A second pass against layer 8 cuts the tip at the first segment
 * that meets something, which gives maxLength. EXUpdate moves currentLength toward maxLength each
 * frame and lays the parts out to match, with part 0 always drawing the partial tip segment.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace BubbleGo
{
	public class LaserTip : EXMonoBehaviour
	{
		public static LaserTip Instance;
		private const float laserWidth = 24f;
		public CanvasGroup canvasGroup;//canvas遮罩 
		public List<LaserPart> laserParts = new List<LaserPart>();
		public float maxLength = 0;
		public float currentLength = 0;// 当前的长度值
		private Vector2 Dir = Vector2.zero;
		private Tween cgTween;

		/// <summary>
		/// Filled by Set in path order, first segment first; laserParts read them in reverse, so
		/// the last part holds the first segment.
		/// </summary>
		private List<float> lengths = new List<float>();
		private List<Vector2> points = new List<Vector2>();
		private List<Vector2> dirs = new List<Vector2>();
		public override void EXAwake()
		{
            base.EXAwake();
			Instance = this;
		}

		public override void EXStart()
		{
            base.EXStart();
        
			transform.localPosition = Cannon.Instance.transform.localPosition;
		}

		public void Set(Vector2 dir)
		{
			float ballsize = Bead.ShotRadius; //球的直径 决定激光的宽度
			Dir = dir;
			transform.localPosition = Cannon.Instance.transform.localPosition;
			// Only a nonzero aim whose y exceeds 10 draws the laser; anything else fades the
			// canvas out once over 0.9 seconds and zeroes currentLength.
			if (dir != Vector2.zero && Dir.y > 10)
			{
				// A running fade is killed so that a new aim shows at full alpha right away.
				if (cgTween != null)
				{
					cgTween.Kill();
					cgTween = null;
				}

				canvasGroup.alpha = 1;
				lengths.Clear();
				points.Clear();
				dirs.Clear();

				Vector2 StartPosition = transform.position;//记录转折点位置
				for (int i = 0; i < laserParts.Count; i++)
				{
					points.Add(StartPosition);
					dirs.Add(dir);
					Vector2 up = Quaternion.Euler(0, 0, 90) * dir.normalized * ballsize /
					             ViewRoot.WorldScale; //法线单位乘以球的半径
					Vector2 down = Quaternion.Euler(0, 0, -90) * dir.normalized * ballsize / ViewRoot.WorldScale;
					Vector2 normal2D = Vector2.zero;
					Vector2 UPstart = StartPosition + up;
					Vector2 DOWNstart = StartPosition + down;

					//射线检测
					RaycastHit2D hit2D = Physics2D.Raycast(StartPosition, dir, 100, 1 << 29); //获取一个指定的射线的碰撞结果，射线起始点为position，方向向量为direction，射线长度为100，以及碰撞面类型是layer
					RaycastHit2D UPhit2D = Physics2D.Raycast(StartPosition + up, dir + up, 100,
						1 << 29); //获取一个指定的射线的碰撞结果，射线起始点为position，方向向量为direction，射线长度为100，以及碰撞面类型是Stopblock
					RaycastHit2D DOWNhit2D = Physics2D.Raycast(StartPosition + down, dir + down, 100, 1 << 29);
					bool iscan = false;
					float size = 999, up1 = 999, down1 = 999;
					if (hit2D)
					{
						iscan = true;
						size = Vector2.Distance(hit2D.point, StartPosition);
					} //中间则是单位到越界点的距离

					if (UPhit2D)
					{
						iscan = true;
						up1 = Vector2.Distance(UPhit2D.point, UPstart);
					} //中间则是单位到越界点的距离

					if (DOWNhit2D)
					{
						iscan = true;
						down1 = Vector2.Distance(DOWNhit2D.point, DOWNstart);
					} //中间则是单位到越界点的距离

					// The nearest of the three hits wins, and a side ray must be strictly shorter
					// than both others; normal2D is the opposite offset, which shifts the new
					// turning point from the side ray's hit back onto the centre line.
					if (up1 < size && up1 < down1)
					{
						hit2D = UPhit2D;
						normal2D = down;
					}
					else if (down1 < size && down1 < up1)
					{
						hit2D = DOWNhit2D;
						normal2D = up;
					}

					// No ray hit anything, so the path ends with fewer entries in lengths than
					// there are parts.
					if (!iscan)
					{
						break;
					}


					Vector2 old = StartPosition;
					StartPosition = hit2D.point + normal2D;
					Vector2 hitnormal = C2N(hit2D.collider);
					// rad is the angle in degrees between the direction and the wall normal from
					// C2N; the start is pulled back along dir by (r/cos − r·tan)/WorldScale, a
					// full r for a head-on hit at 0° and about 0.27r at 60°.
					float rad = Vector2.Angle(dir, hitnormal);
					float cos = Mathf.Cos(rad * Mathf.Deg2Rad);
					float tanR = Mathf.Tan(rad * Mathf.Deg2Rad);
					StartPosition -= (Vector2) dir.normalized * (ballsize / cos - ballsize * tanR) / ViewRoot.WorldScale;
					dir = Vector2.Reflect(dir, hitnormal);
					// Multiplied by WorldScale, giving the units ballsize and the parts' sizeDelta
					// use.
					lengths.Add(Vector2.Distance(StartPosition, old) * ViewRoot.WorldScale);
				}

				for (int i = 0; i < lengths.Count; i++)
				{
					// Part i takes segment Count-1-i, so with four parts part 3 gets the first
					// segment and part 0 the last.
					laserParts[i].maxLength = lengths[laserParts.Count - 1 - i];
					laserParts[i].transform.position = points[laserParts.Count - 1 - i];
					float z = VectorAngle(dirs[laserParts.Count - 1 - i], Vector2.right);
					laserParts[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, z));
				}

				//检查当前尾段方块是不是要隐藏
				int hideIndex = 4;
				bool findHide = false;
				for (int i = 0; i < laserParts.Count; i++)
				{
					Vector2 old1 = points[i];
					dir = dirs[i]; //传入数据
					Vector2 up = Quaternion.Euler(0, 0, 90) * dir.normalized * ballsize /
					             ViewRoot.WorldScale; //法线单位乘以球的半径
					Vector2 down = Quaternion.Euler(0, 0, -90) * dir.normalized * ballsize / ViewRoot.WorldScale;
					Vector2 normal2D = Vector2.zero;
					Vector2 UPstart = old1 + up;
					Vector2 DOWNstart = old1 + down;

					//射线检测
					RaycastHit2D hit2D = Physics2D.Raycast(old1, dir, 100, 1 << 8); //获取一个指定的射线的碰撞结果，射线起始点为position，方向向量为direction，射线长度为100，以及碰撞面类型是layer
					RaycastHit2D UPhit2D = Physics2D.Raycast(old1 + up, dir + up, 100,
						1 << 8); //获取一个指定的射线的碰撞结果，射线起始点为position，方向向量为direction，射线长度为100，以及碰撞面类型是Stopblock
					RaycastHit2D DOWNhit2D = Physics2D.Raycast(old1 + down, dir + down, 100, 1 << 8);
					bool iscan = false;
					float size = 999, up1 = 999, down1 = 999;
					float length = 0;
					if (hit2D)
					{
						iscan = true;
						size = Vector2.Distance(hit2D.point, old1);
					} //中间则是单位到越界点的距离

					if (UPhit2D)
					{
						iscan = true;
						up1 = Vector2.Distance(UPhit2D.point, UPstart);
					} //中间则是单位到越界点的距离

					if (DOWNhit2D)
					{
						iscan = true;
						down1 = Vector2.Distance(DOWNhit2D.point, DOWNstart);
					} //中间则是单位到越界点的距离

					if (up1 < size && up1 < down1)
					{
						hit2D = UPhit2D;
						length = up1;
					}
					else if (down1 < size && down1 < up1)
					{
						hit2D = DOWNhit2D;
						length = down1;
					}
					else
					{
						length = size;
					}

					if (iscan)
					{
						// The hit distance becomes the tip part's length, cutting the laser at the
						// first obstacle.
						laserParts[0].maxLength = length * ViewRoot.WorldScale;
						hideIndex = i + 1;
						findHide = true;
						break;
					}
				}

				if (!findHide)
				{
					// With no obstacle the tip is capped at half the resolution width.
					laserParts[0].maxLength = Mathf.Min(ViewRoot.GameResolution.x / 2, laserParts[0].maxLength);
				}


				maxLength = 0;
				// Sums the full segments before the obstructed one, then adds the tip minus 1.5
				// ball sizes: with four parts and hideIndex 2 that is parts[3] plus parts[0] less
				// 1.5 × ballsize.
				for (int i = 1; i < hideIndex; i++)
				{
					maxLength += laserParts[laserParts.Count - hideIndex + i].maxLength;
				}

				maxLength += (laserParts[0].maxLength - ballsize * 1.5f);
			}
			else
			{
				if (cgTween == null)
				{
					currentLength = 0;
					cgTween = canvasGroup.DOFade(0f, 0.9f);
				}
			}
		}

		public override void EXUpdate()
		{
            base.EXUpdate();

			if (Dir != Vector2.zero)
			{
				if (currentLength > maxLength)
				{
					// Steps 7.5% of the resolution width per frame toward maxLength without
					// overshooting; at a width of 720 that is 54 units.
					currentLength = Mathf.Max(currentLength - ViewRoot.GameResolution.x * 0.075f, maxLength);
				}
				else if (currentLength < maxLength)
				{
					currentLength = Mathf.Min(currentLength + ViewRoot.GameResolution.x * 0.075f, maxLength);
				}

				float tempLength = currentLength;
				int hideIndex = 0;//显示的个数
				// Walks segments from the first (held by the last part) downward, counting each
				// one touched; after a break, tempLength is the covered part of that segment minus
				// its full length, so it is negative.
				for (int i = 0; i < laserParts.Count; i++)
				{
					hideIndex++;
					float maxLength = laserParts[laserParts.Count - 1 - i].maxLength;
					if (tempLength < maxLength)
					{
						tempLength -= maxLength;
						break;
					}
					else
					{
						tempLength -= maxLength;
					}
				}
				if (hideIndex > 0)
				{
					// Example with four parts, segments of 300 then 200 and currentLength 400:
					// hideIndex ends at 2 and tempLength at -100, so parts 1 and 2 are hidden,
					// part 3 shows the first segment in full, and part 0 sits on part 2 with width
					// 200 − 100 = 100.
					for (int i = 1; i < laserParts.Count - hideIndex + 1; i++)
					{
						laserParts[i].partCG.alpha = 0;
					}

					for (int i = laserParts.Count - hideIndex + 1; i < laserParts.Count; i++)
					{
						laserParts[i].partCG.alpha = 1;
						laserParts[i].partImage.sizeDelta = new Vector2(laserParts[i].maxLength, laserWidth);
					}

					int hideIndex1 = laserParts.Count - hideIndex;
					laserParts[0].transform.position = laserParts[hideIndex1].transform.position;
					laserParts[0].transform.rotation = laserParts[hideIndex1].transform.rotation;
					laserParts[0].partImage.sizeDelta = new Vector2(laserParts[hideIndex1].maxLength + tempLength, laserWidth);
				}
			}
		}

		//光线检测专用 圆心检测到墙上的法线
		Vector2 C2N(Collider2D c2d1)
		{
			// Maps the wall's GameObject name to its normal; any other name or a null collider
			// gives zero, and reflecting off a zero normal leaves the direction unchanged.
			Vector2 normal2D = Vector2.zero;
			if (c2d1 != null)
			{
				switch (c2d1.gameObject.name)
				{
					case "top":
						normal2D = Vector2.up;
						break;
					case "bottom":
						normal2D = Vector2.down;
						break;
					case "left":
						normal2D = Vector2.left;
						break;
					case "right":
						normal2D = Vector2.right;
						break;
				}
			}

			return normal2D;
		}
		float VectorAngle(Vector2 from, Vector2 to)
		{
			// Returns a signed angle for rotating the part images: from = up against right gives
			// 90 and from = down gives -90, while either argument equal to (1,1) yields 0.
			if (from == Vector2.one || to == Vector2.one)
			{
				return 0f;
			}
 
			float angle = Vector2.Angle(from, to);
			return Vector3.Cross(from, to).z > 0 ? -angle : angle;
		}
	}
}
