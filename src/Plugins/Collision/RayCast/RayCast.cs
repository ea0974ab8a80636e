using SC.Basic.FixNum;

namespace Plugins.Collision.RayCast
{
	/// <summary>
	/// The segment from Point1 to Point1 + MaxFraction * (Point2 - Point1).
	/// </summary>
	public struct RayCastInput
	{
		public FixVec2 Point1;
		public FixVec2 Point2;
		public Fix MaxFraction;
	}

	/// <summary>
	/// Where the segment enters the shape, as a fraction of Point2 - Point1, and the edge's normal.
	/// </summary>
	public struct RayCastOutput
	{
		public Fix Fraction;
		public FixVec2 Normal;
	}
}
