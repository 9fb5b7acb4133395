/*
 * An integer grid coordinate with a string key form "x|y", equality on both coordinates, and a
 * distance operator.
 */
namespace BubbleGo
{
    public struct Point
    {
        public int x;

        public int y;

        public Point(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public Point(string key)
        {
            // A struct constructor must assign every field before it can call a property setter on
            // this, so x and y are zeroed before key parses the string.
            this.x = 0;
            this.y = 0;
            this.key = key;
        }

        public static Point zero
        {
            get
            {
                return new Point(0, 0);
            }
        }

        public bool isEmpty
        {
            get
            {
                if (this.x == 0 && this.y == 0)
                {
                    return true;
                }
                return false;
            }
        }

        public string key
        {
            get
            {
                return this.x + "|" + this.y;
            }
            set
            {
                // Parses the parts before and after the first '|' with int.Parse, so "3|-2" gives
                // (3, -2). A missing separator or a non-numeric part throws.
                string[] array = value.Split(new char[]
                {
                    '|'
                });
                this.x = int.Parse(array[0]);
                this.y = int.Parse(array[1]);
            }
        }

        public int height
        {
            get
            {
                // Distance from the origin, computed by the subtraction operator below.
                return this - Point.zero;
            }
        }

        public Point getOpposite()
        {
            return new Point(this.x * -1, this.y * -1);
        }

        public override string ToString()
        {
            return string.Format("[Point: X={0}, Y={1}, Key={2}, Layer={3}]", new object[]
			{
				this.x,
				this.y,
				this.key,
				this.height
			});
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(Point a, Point b)
        {
            if (a.x == b.x && a.y == b.y)
            {
                return true;
            }
            return false;
        }

        public static bool operator !=(Point a, Point b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Takes the absolute differences dx and dy. It returns dy when dx &lt; dy, otherwise (dx +
        /// dy) / 2 with integer division. So (1,3) gives 3, (4,2) gives 3 and (5,0) gives 2.
        /// </summary>
        public static int operator -(Point a, Point b)
        {
            int num = System.Math.Abs(a.x - b.x);
            int num2 = System.Math.Abs(a.y - b.y);
            if (num < num2)
            {
                return num2;
            }
            return (num + num2) / 2;
        }
    }
}
