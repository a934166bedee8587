/*
 * Mutable three-float vector whose fields serialize as XML attributes. ZERO, ONE and FORWARD
 * (0,0,1) are filled once in the static constructor. It offers length, normalization, addition,
 * subtraction, scaling, interpolation, distance, dot product and a component-wise equality test.
 */
using System;
using System.Xml.Serialization;

namespace MMO.Common.Mathv
{
	[Serializable]
	public struct Vec3
	{
		[XmlAttribute]
		public float x;
		[XmlAttribute]
		public float y;
		[XmlAttribute]
		public float z;

		public static Vec3 ZERO;
		public static Vec3 ONE;
		public static Vec3 FORWARD;

		/// <summary>
		/// Returns a scaled copy and leaves this vector unchanged; for a zero vector, 0/0 makes
		/// every component NaN.
		/// </summary>
		public Vec3 normalized
		{
			get
			{
				float len = Len();
				return new Vec3(x/len, y/len, z/len);
			}
		}

		static Vec3()
		{
			ZERO = new Vec3(0, 0, 0);
			ONE = new Vec3(1, 1, 1);
			FORWARD = new Vec3(0,0,1);
		}

		public Vec3(Vec3 other)
		{
			x = other.x;
			y = other.y;
			z = other.z;
		}

		public Vec3(float _x, float _y, float _z)
		{
			x = _x;
			y = _y;
			z = _z;
		}

		public float Len()
		{
			return (float)Math.Sqrt(x*x + y*y + z*z);
		}

		/// <summary>
		/// Scales this vector in place and returns its length before scaling; for example, (3,4,0)
		/// becomes (0.6,0.8,0) and returns 5.
		/// </summary>
		public float Normalize()
		{
			float len = Len();
			x /= len;
			y /= len;
			z /= len;
			return len;
		}

		public static Vec3 operator +(Vec3 v0, Vec3 v1)
		{
			return new Vec3(v0.x + v1.x, v0.y + v1.y, v0.z + v1.z);
		}

		public static Vec3 operator *(Vec3 v0, float val)
		{
			return new Vec3(v0.x*val, v0.y*val, v0.z*val);
		}

		public static Vec3 operator -(Vec3 v0, Vec3 v1)
		{
			return new Vec3(v0.x - v1.x, v0.y - v1.y, v0.z - v1.z);
		}

		/// <summary>
		/// Progress is not clamped: from (0,0,0) to (10,0,0), 0.5 gives (5,0,0), and 2 gives
		/// (20,0,0).
		/// </summary>
		public static Vec3 Lerp(Vec3 v0, Vec3 v1, float progress)
		{
			return new Vec3(v0.x + (v1.x-v0.x)*progress, v0.y + (v1.y-v0.y)*progress, v0.z + (v1.z-v0.z)*progress);
		}

		public static float Distance(Vec3 v0, Vec3 v1)
		{
			return (v0 - v1).Len();
		}

		public static float Dot(Vec3 v0, Vec3 v1)
		{
			// Products are summed in double and the total is narrowed back to float.
			return (float) ((double)v0.x*v1.x + (double)v0.y*v1.y + (double)v0.z*v1.z);
		}

		public override bool Equals(object other)
		{
			if (!(other is Vec3))
			{
				return false;
			}
			Vec3 vOther = (Vec3)other;
			// float.Epsilon is the smallest positive float, so in effect every component has to be
			// exactly equal.
			return (Math.Abs(x - vOther.x) < float.Epsilon && Math.Abs(y - vOther.y) < float.Epsilon && Math.Abs(z - vOther.z) < float.Epsilon);
		}
	}
}
