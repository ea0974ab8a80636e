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

		/// <summary>
		/// Center becomes pos and Bounds the square around it, of side twice the radius.
		/// </summary>
		public override void updatePosition(FixVec2 pos)
		{
			Center = pos;
			mBounds.X = pos.x - mRadius;
			mBounds.Y = pos.y - mRadius;
			mBounds.Width = mRadius + mRadius;
			mBounds.Height = mRadius + mRadius;
		}
	}
}
