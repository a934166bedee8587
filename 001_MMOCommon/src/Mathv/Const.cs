/*
 * Single-precision constants; PI and the degree-radian factors are rounded to about six digits.
 */
namespace MMO.Common.Mathv
{
	public struct Const
	{
		public const float Deg2Rad = 0.0174533f;
		public const float Infinity = float.PositiveInfinity;
		public const float NegativeInfinity = float.NegativeInfinity;
		public const float PI = 3.14159f;
		public const float Rad2Deg = 57.2958f;
	}
}
