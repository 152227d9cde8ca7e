/*
 * Integer grid position used across the erase map, where x grows toward RIGHT and y toward TOP.
 * Provides direction stepping, vector arithmetic, equality and hashing so it can key collections,
 * conversion to map pixels, and the direction from one coordinate to another.
 */
namespace TaldaVel
{
	using System;
	using System.Collections.Generic;
    using UnityEngine;

    [System.Serializable]
    public struct ZCoordinate : IEqualityComparer<ZCoordinate>
    {
		public static readonly ZCoordinate zero = new ZCoordinate(0, 0);
		/// <summary>
		/// (-1,-1) fails IsInBox for any size.
		/// </summary>
		public static readonly ZCoordinate invalid = new ZCoordinate(-1, -1);

        public int x;
        public int y;
		
        public ZCoordinate(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public bool IsInBox(int w, int h)
        {
            return x >= 0 && y >= 0 && x < w && y < h;
        }

        /// <summary>
        /// True only for orthogonal neighbours at distance one; diagonal cells and the same
        /// coordinate give false.
        /// </summary>
        public bool IsConnect(ZCoordinate co)
        {
            if (x == co.x)
            {
                return Math.Abs(y - co.y) == 1;
            }
            else if (y == co.y)
            {
                return Math.Abs(x - co.x) == 1;
            }
            return false;
        }

        /// <summary>
        /// Any direction value not listed, such as NONE, returns co unchanged.
        /// </summary>
        public static ZCoordinate operator +(ZCoordinate co, ZDirection dir)
        {
            switch (dir)
            {
                case ZDirection.TOP:
                    return new ZCoordinate(co.x, co.y + 1);
                case ZDirection.LEFT_TOP:
                    return new ZCoordinate(co.x - 1, co.y + 1);
                case ZDirection.RIGHT_TOP:
                    return new ZCoordinate(co.x + 1, co.y + 1);
                case ZDirection.BOTTOM:
                    return new ZCoordinate(co.x, co.y - 1);
                case ZDirection.LEFT_BOTTOM:
                    return new ZCoordinate(co.x - 1, co.y - 1);
                case ZDirection.RIGHT_BOTTOM:
                    return new ZCoordinate(co.x + 1, co.y - 1);
                case ZDirection.LEFT:
                    return new ZCoordinate(co.x - 1, co.y);
                case ZDirection.RIGHT:
                    return new ZCoordinate(co.x + 1, co.y);
                default:
                    return co;
            }
        }

		public static ZCoordinate operator +(ZCoordinate co1, ZCoordinate co2)
		{
			return new ZCoordinate(co1.x + co2.x, co1.y + co2.y);
		}

		public static bool operator ==(ZCoordinate co1, ZCoordinate co2)
		{
			return co1.x == co2.x && co1.y == co2.y;
		}

		public static bool operator !=(ZCoordinate co1, ZCoordinate co2)
		{
			return !(co1 == co2);
		}

		public static ZCoordinate operator -(ZCoordinate l, ZCoordinate r)
		{
			return new ZCoordinate(l.x - r.x, l.y - r.y);
		}

        public static ZCoordinate operator *(ZCoordinate co1, int s)
        {
            return new ZCoordinate(co1.x * s, co1.y * s);
        }

		public override bool Equals (object obj)
		{
			return obj is ZCoordinate && obj != null && this == (ZCoordinate)obj;
		}
		
		public override int GetHashCode ()
		{
			// Shifts x left 10 bits and ORs in y: <3,5> gives 3072 | 5 = 3077. Values with y from
			// 0 to 1023 hash distinctly; others may collide, which costs only lookup speed because
			// equality compares both fields.
			return x << 10 | y;
		}
		
		public override string ToString ()
		{
			return string.Format ("<{0},{1}>", x, y);
		}

		/// <summary>
		/// IEqualityComparer members ignore the instance, so any ZCoordinate value can serve as the
		/// comparer.
		/// </summary>
		public bool Equals(ZCoordinate a, ZCoordinate b)
		{
            return a.x == b.x && a.y == b.y;
		}
		
		public int GetHashCode(ZCoordinate a)
		{
			return a.x << 10 | a.y;
		}

		public Vector2 ToMapPosition()
		{
			// Each cell is 128 units wide, and the result is the cell centre: <2,0> gives (320,
			// 64).
			return new Vector2((x + 0.5f) * 128f, (y + 0.5f) * 128f);
		}
		
		/// <summary>
		/// Uses only the sign of each axis of co2 − co1 and ORs the two byte values. Example:
		/// &lt;1,1&gt; to &lt;3,0&gt; gives RIGHT | BOTTOM. Equal coordinates give NONE on both
		/// axes.
		/// </summary>
		public static ZDirection MakeDirection(ZCoordinate co1, ZCoordinate co2)
        {
            var deltaCo = new ZCoordinate(co2.x - co1.x, co2.y - co1.y);

            ZDirection dir = ZDirection.NONE;
            if (deltaCo.x < 0)
            {
                dir = ZDirection.LEFT;
            }
            else if (deltaCo.x > 0)
            {
                dir = ZDirection.RIGHT;
            }

            ZDirection dir2 = ZDirection.NONE;
            if (deltaCo.y < 0)
            {
                dir2 = ZDirection.BOTTOM;
            }
            else if (deltaCo.y > 0)
            {
                dir2 = ZDirection.TOP;
            }

            return (ZDirection)((byte)dir | (byte)dir2);
        }
    }
}
