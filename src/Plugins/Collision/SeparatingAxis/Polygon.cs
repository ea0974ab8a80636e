/*
 * Stores a 2D fixed-point polygon for collision tests, with Vector3 inputs flattened onto their x
 * and z components. The init and create methods clear the polygon and fill Points. BuildEdges then
 * derives one normal per vertex, a list of non-parallel unit edge directions used as separating
 * axes, and the vertex average as the center. updatePosition moves the vertices and bounds rigidly
 * and leaves edges and normals alone, since translation doesn't change directions. RayCast clips a
 * segment against each edge's half-plane, using the index-aligned Points and Normals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SC.Basic.FixNum;
using Assets.Plugins.SC.Basic.FixNum;
using Plugins.Collision.RayCast;

namespace Plugins.Collision.SeparatingAxis
{
	[Serializable]
	public class Polygon : Shape
	{
		#region SerializeField
		[SerializeField]
		public List<FixVec2> Points = new List<FixVec2>();
		[SerializeField]
		public List<FixVec2> Normals = new List<FixVec2>();
		[SerializeField]
		private List<FixVec2> edges = new List<FixVec2>();
		#endregion

		/// <summary>
		/// Copy constructor: entries are added to this instance's own lists, so a later clear or
		/// BuildEdges on either polygon leaves the other's lists as they are.
		/// </summary>
		public Polygon(Polygon polygon)
		{
			this.ShapeType = polygon.ShapeType;
			mCenter = polygon.mCenter;
			mBounds = polygon.mBounds;
			mHeight = polygon.mHeight;
			Points.AddRange (polygon.Points);
			edges.AddRange (polygon.edges);
			Normals.AddRange(polygon.Normals);
		}

		public Polygon()
		{
			this.ShapeType = ShapeType.Polygon;
		}
			

		public override void updatePosition(FixVec2 pos)
		{
			// Translation delta from the current center. For example, moving a center at (1,1) to
			// (4,5) shifts every point and the bounds origin by (3,4).
			var deltaPos = pos - Center;
			for (int i = 0; i < Points.Count; ++i)
			{
				Points[i] += deltaPos;
			}

			Center = pos;
			mBounds.X += deltaPos.x;
			mBounds.Y += deltaPos.y;
		}

		public void clear()
		{
			Points.Clear();
			edges.Clear();
			Normals.Clear();

			mCenter = FixVec2.Zero;
			mBounds = FixRect.Empty;
		}

		public void createWithStartAndEnd(Vector3 start, Vector3 end)
		{
			// clear resets mCenter to zero, which BuildEdges needs because it sums the vertices
			// into mCenter.
			clear ();
			
			// Bounds are set directly from the two corners, so updateBounds isn't called. Example:
			// start (2,_,5) and end (0,_,1) give X=0, Y=1, Width=2, Height=4, with z mapped to y.
			mBounds.X= FixHelper.Float2Fix(Math.Min (start.x, end.x));
			mBounds.Y= FixHelper.Float2Fix( Math.Min (start.z , end.z));
			mBounds.Width = FixHelper.Float2Fix(Math.Abs (end.x - start.x));
			mBounds.Height = FixHelper.Float2Fix(Math.Abs (end.z - start.z));
			// Corners go counter-clockwise in a y-up frame, which makes the right-hand normals
			// from BuildEdges point outward.
			Points.Add (new FixVec2 (Bounds.X, Bounds.Y));
			Points.Add (new FixVec2 (Bounds.X + Bounds.Width, Bounds.Y));
			Points.Add (new FixVec2 (Bounds.X + Bounds.Width, Bounds.Y + Bounds.Height));
			Points.Add (new FixVec2 (Bounds.X, Bounds.Y + Bounds.Height));
			BuildEdges ();
		}

		public void initWithPolygon (Polygon polygon)
		{
			// Unlike the copy constructor, this reuses the existing lists, clearing them first so
			// the copied entries don't append to old ones.
			clear ();
			this.ShapeType = polygon.ShapeType;
			mCenter = polygon.mCenter;
			mBounds = polygon.mBounds;
			mHeight = polygon.mHeight;
			Points.AddRange (polygon.Points);
			edges.AddRange (polygon.edges);
			Normals.AddRange(polygon.Normals);
		}
		/// <summary>
		/// A two-point polygon is a segment: BuildEdges yields two opposite normals but only one
		/// edge, because the return edge is parallel to the first.
		/// </summary>
		public void initWithPoints(FixVec2 p1, FixVec2 p2)
		{
			clear ();
			Points.Add (p1);
			Points.Add (p2);
			BuildEdges ();

			updateBounds ();
		}

		public void initWithPoints(FixVec2 p1, FixVec2 p2, FixVec2 p3)
		{
			clear ();
			Points.Add (p1);
			Points.Add (p2);
			Points.Add (p3);
			BuildEdges ();

			updateBounds ();
		}

		public void initWithPoints(FixVec2 p1, FixVec2 p2, FixVec2 p3, FixVec2 p4)
		{
			clear ();
			Points.Add (p1);
			Points.Add (p2);
			Points.Add (p3);
			Points.Add (p4);
			BuildEdges ();

			updateBounds ();
		}

		public void createWithPoints(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
		{
			clear ();

			Points.Add (new FixVec2 (FixHelper.Float2Fix (p1.x), FixHelper.Float2Fix (p1.z)));
			Points.Add (new FixVec2 (FixHelper.Float2Fix(p2.x), FixHelper.Float2Fix(p2.z)));
			Points.Add (new FixVec2 ( FixHelper.Float2Fix(p3.x), FixHelper.Float2Fix(p3.z)));
			Points.Add (new FixVec2 (FixHelper.Float2Fix(p4.x), FixHelper.Float2Fix(p4.z)));
			BuildEdges ();

			updateBounds ();
		}

		public void updateBounds()
		{
			// Min and max start at opposite extremes so the first point sets all four.
			Fix xMin= Fix.MaxValue, yMin= Fix.MaxValue, xMax=Fix.MinValue, yMax=Fix.MinValue;
			for (int i = 0; i < Points.Count; ++i) {
				if (Points [i].x < xMin) {
					xMin = Points [i].x;
				}

				if (Points [i].x > xMax) {
					xMax = Points [i].x;
				}

				if (Points [i].y < yMin) {
					yMin = Points [i].y;
				}

				if (Points [i].y > yMax) {
					yMax = Points [i].y;
				}
			}

			mBounds.X = xMin;
			mBounds.Y = yMin;
			mBounds.Width = xMax - xMin;
			mBounds.Height = yMax - yMin;
		}

		/// <summary>
		/// Appends to Normals and edges and adds to mCenter without clearing them first, so it must
		/// follow clear, as every init method here does. Points needs at least one entry because
		/// the sum is divided by Points.Count.
		/// </summary>
		public void BuildEdges()
		{
			FixVec2 p1;
			FixVec2 p2;
			for (int i = 0; i < Points.Count; ++i)
			{
				p1 = Points[i];
				// The last vertex wraps to Points[0] to close the polygon.
				if ((i + 1) >= Points.Count)
				{
					p2 = Points[0];
				}
				else
				{

					p2 = Points[i + 1];
				}
				var edge = p2 - p1;
				// Right-hand perpendicular of the edge: edge (1,0) gives (0,-1), which faces
				// outside when vertices run counter-clockwise. Normals gets one entry per vertex,
				// so it stays index-aligned with Points.
				var normal = new FixVec2(edge.Y, -edge.X);
				normal.Normalize();
				Normals.Add(normal);
				edge = edge.Normalize();
				// Parallel edges have a zero cross product in either direction and give the same
				// projection axis, so only one is kept; a rectangle ends with two edges.
				var unique = true;
				for (var j = 0; j < edges.Count; ++j)
				{
					if (edges[j].Cross(edge) == 0)
					{
						unique = false;
						break;
					}
				}
				if (unique)
				{
					edges.Add(edge);
				}
				mCenter += p1;
			}
			// Vertex average: for example, (0,0),(2,0),(2,2),(0,2) gives (1,1).
			mCenter = mCenter / Points.Count;
		}
			
		public List<FixVec2> Edges
		{
			get { return edges; }
		}
			

		/// <summary>
		/// Clips the segment p1 + a*d, with a in [0, MaxFraction], against each edge's half-plane;
		/// edge i passes through Points[i] with outward Normals[i]. Example: a unit square with
		/// counter-clockwise corners from (0,0), cast from (-1,0.5) to (1,0.5). Edges 0 and 2 are
		/// parallel to the segment. Edge 3 has numerator -1 and denominator -2, so lower becomes
		/// 0.5. The result is Fraction 0.5 with normal (-1,0).
		/// </summary>
		public override bool RayCast (out RayCastOutput output, ref RayCastInput input, int childIndex)
		{
			output = new RayCastOutput ();

			FixVec2 p1 = input.Point1;
			FixVec2 p2 = input.Point2;
			FixVec2 d = p2 - p1;

			// Find the fraction at entry and exit. Clip the segment.
			Fix lower = 0.0f;
			Fix upper = input.MaxFraction;
			int index = -1;

			int insideCount = 0;
			for (int i = 0; i < Points.Count; ++i)
			{
				// p = p1 + a * d
				// dot(normal, p - v) = 0
				// dot(normal, p1 - v) + a * dot(normal, d) = 0
				Fix numerator =Normals[i].Dot(Points[i] - p1);
				Fix denominator = Normals[i].Dot(d);

				// A positive numerator means p1 lies strictly inside this edge's half-plane.
				if (numerator> 0)
				{
					insideCount++;
				}

				// Parallel to the edge: with p1 outside this half-plane the segment can never
				// cross into the polygon.
				if (denominator == 0)
				{
					if (numerator < 0)
					{
						return false;
					}
				}
				else
				{
					// Note: we want this predicate without division:
					// lower < numerator / denominator, where denominator < 0
					// Since denominator < 0, we have to flip the inequality:
					// lower < numerator / denominator <==> denominator * lower > numerator.
					if (denominator < 0.0f && numerator < lower * denominator)
					{
						// Increase lower.
						// The segment enters this half-space.
						lower = numerator / denominator;
						// Remembers which edge set the latest entry fraction so its normal can be
						// reported.
						index = i;
					}
					else if (denominator > 0.0f && numerator < upper * denominator)
					{
						// Decrease upper.
						// The segment exits this half-space.
						upper = numerator / denominator;
					}
				}

				// The entry point lies past the exit point, so the clipped segment is empty.
				if (upper < lower)
				{
					return false;
				}
			}

			// With p1 strictly inside every half-plane the ray starts inside, which is reported as
			// a hit at fraction 0 with the default normal.
			if (insideCount == Points.Count)
			{
				output.Fraction = 0;
				return true;
			}
			else if (index >= 0)
			{
				output.Fraction = lower;
				output.Normal = Normals[index];
				return true;
			}

			// No edge raised the entry fraction, for example when p1 sits exactly on an edge line,
			// so no hit is reported.
			return false;
		}
	}
}
