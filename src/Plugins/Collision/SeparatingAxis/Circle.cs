using System;
using SC.Basic.FixNum;

namespace Plugins.Collision.SeparatingAxis
{
	public enum ShapeType
	{
		Circle,
		Polygon
	}

	/// <summary>
	/// Circle around Center; setting Radius keeps RadiusSquared in step.
	/// </summary>
	[Serializable]
	public class Circle : Shape
	{
		public Circle()
		{
			this.ShapeType = ShapeType.Circle;
		}

		public Fix Radius
		{
			get
			{
				return mRadius;
			}
			set
			{
				mRadius = value;
				mRadiusSquared = value * value;
			}
		}

		public Fix RadiusSquared
		{
			get
			{
				return mRadiusSquared;
			}
		}
	}
}
