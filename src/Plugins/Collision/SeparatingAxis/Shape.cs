/*
 * Base for collision shapes, holding the serialized center, bounds, height and radius fields that
 * subclasses write directly. Its updatePosition does nothing and its RayCast always reports a
 * miss; Polygon overrides both. Bounds is read-only from outside, so only subclasses change it.
 */
using System;
using System.Text;
using UnityEngine;
using SC.Basic.FixNum;
using Assets.Plugins.SC.Basic.FixNum;
using Plugins.Collision.RayCast;

namespace Plugins.Collision.SeparatingAxis
{
	[Serializable]
	public class Shape
	{
		#region SerializeField
		[SerializeField]
		protected FixVec2 mCenter;
		[SerializeField]
		protected FixRect mBounds;
		[SerializeField]
		protected Fix mHeight;
		[SerializeField]
		protected Fix mRadius;
		[SerializeField]
		protected Fix mRadiusSquared;
		#endregion

		public Shape()
		{
		}

		public FixRect Bounds 
		{
			get
			{
				return mBounds;
			}
		}

		public FixVec2 Center
		{
			get
			{
				return mCenter;
			}
			set
			{
				mCenter = value;
			}
		}

		public Fix Height
		{
			get
			{
				return mHeight;
			}

			set
			{
				mHeight = value;
			}
		}

		public virtual void updatePosition(FixVec2 pos)
		{
		}

		public virtual bool RayCast(out RayCastOutput output, ref RayCastInput input, int childIndex)
		{
			output = new RayCastOutput();
			return false;
		}
			
		public ShapeType ShapeType
		{
			get;
			set;
		}

		/// <summary>
		/// One-line text of the type, center and bounds, for debugging.
		/// </summary>
		public string GetDebugProperty()
		{
			StringBuilder builder = new StringBuilder();
			builder.AppendFormat("ShapeType:{0}, Center:{1}, Bounds:{2}", ShapeType.ToString(), Center.ToString(), Bounds.ToString());

			return builder.ToString();
		}
	}
}
