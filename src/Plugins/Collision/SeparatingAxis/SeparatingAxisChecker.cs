/*
 * Collision tests between fixed-point circles and polygons, in two families. walkCollision
 * dispatches to the non-SAT tests, which assume the first shape is a circle and return each
 * touching edge with a push-out vector. sightCollision dispatches to separating-axis tests that
 * only answer whether two shapes overlap. Those tests project both shapes onto axes built from the
 * polygon edge directions, which BuildEdges stores as unit vectors, and compare the intervals with
 * IntervalDistance. LineSegementsIntersect is a separate float-based segment test.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;
using SC.Basic.FixNum;

namespace Plugins.Collision.SeparatingAxis
{
	public class SeparatingAxisChecker
	{
		#region PublicInnerClass
		/// <summary>
		/// Result of the non-SAT tests; Intersect is true exactly when IntersetInfo has at least
		/// one entry.
		/// </summary>
		public class PolygonCollisionResult
		{
			public bool Intersect;
			public List<IntersetInfo> IntersetInfo = new List<IntersetInfo>();
		}

		public struct IntersetInfo
		{
			/// <summary>
			/// Direction of the touched edge; for two circles it is the tangent perpendicular to
			/// the center line.
			/// </summary>
			public FixVec2 IntersetEdge;

			/// <summary>
			/// Set only by the circle-polygon test: the vector that moves the circle center clear
			/// of that edge.
			/// </summary>
			public FixVec2 crossVector;

			public bool reversed;
			public Fix dotForward;
		}
		#endregion

		public SeparatingAxisChecker ()
		{
		}

		public static PolygonCollisionResult walkCollision(Shape a, Shape b)
		{
			// Only b's type is checked; a is cast to Circle in both branches.
			if (b.ShapeType== ShapeType.Circle)
			{
				return circleCircleCollisionNoSAT (a as Circle, b as Circle);
			}

			return circlePolygonCollisionNoSAT (a as Circle, b as Polygon);
		}

		public static bool sightCollision(Shape a, Shape b)
		{
			if (a.ShapeType == ShapeType.Circle)
			{
				if(b.ShapeType == ShapeType.Circle)
				{
					return circleCircleCollisionSAT (a as Circle, b as Circle);
				}

				return circlePolygonCollisionSAT (a as Circle, b as Polygon);
			}
			else
			{
				if(b.ShapeType == ShapeType.Circle)
				{
					// A polygon-circle pair is swapped so the circle comes first.
					return circlePolygonCollisionSAT (b as Circle, a as Polygon);
				}

				
				return PolygonCollision (a as Polygon, b as Polygon);
			}
		}

		public static bool LineSegementsIntersect(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, out Vector2 intersection )
		{
			intersection = Vector2.zero;
			// Cross product of the two direction vectors. It is zero for parallel or collinear
			// segments, which are reported as not intersecting.
			float denominator= (p2.x - p1.x)*(p4.y - p3.y )- (p2.y - p1.y)*(p4.x - p3.x );
			if (denominator == 0)
			{
				return false;
			}
			float numeratorA= (p3.x - p1.x)*(p4.y - p3.y )- (p3.y - p1.y)*(p4.x - p3.x );
			float numeratorB = (p3.x - p1.x) * (p2.y - p1.y) - (p3.y - p1.y) * (p2.x - p1.x);
			// unknownA and unknownB are positions along p1-p2 and p3-p4, and both must lie in
			// [0,1]. Example: (0,0)-(2,2) against (0,2)-(2,0) gives denominator -8 and both
			// numerators -4, so both are 0.5 and the intersection is (1,1).
			float unknownA= numeratorA / denominator;
			float unknownB = numeratorB / denominator;

			if(unknownA< 0.0f || unknownA> 1.0f  ||  unknownB< 0.0f  || unknownB> 1.0f)
			{
				return false;
			}

			intersection.x = p1.x + unknownA* (p2.x - p1.x);
			intersection.y= p1.y + unknownA* (p2.y - p1.y);

			return true;
		}

		#region Helper for non-SAT
		/// <summary>  
		/// Computes the square of the distance from a point to a segment  
		/// </summary>  
		/// <param name="pt">A point.</param>  
		/// <param name="p1">A point defining one side of a segment.</param>  
		/// <param name="p2">A point defining the second side of a segment.</param>  
		/// <returns>The square of the distance from the point to the line.</returns>  
		private static Fix FindDistanceToSegment(FixVec2 pt, FixVec2 p1, FixVec2 p2, ref FixVec2 crossVector)
		{
			Fix dx = p2.X - p1.X;
			Fix dy = p2.Y - p1.Y;
			// A zero-length segment returns the constant 1000000 and leaves crossVector unchanged.
			if ((dx == 0.0f) && (dy == 0.0f))
			{
				// It's a point not a line segment.  
				dx = pt.X - p1.X;
				dy = pt.Y - p1.Y;
				return 1000000;
			}

			// Calculate the t that minimizes the distance.  
			Fix t = ((pt.X - p1.X) * dx + (pt.Y - p1.Y) * dy) / (dx * dx + dy * dy);

			// See if this represents one of the segment's  
			// end points or a point in the middle.  
			if (t < 0)
			{
				// When t falls outside [0,1], the returned distance is measured to the nearer
				// endpoint: p1 here, p2 in the next branch.
				dx = pt.X - p1.X;
				dy = pt.Y - p1.Y;

				FixVec2 v = p1 + t * (p2 - p1);
				crossVector = (v - pt);
			}
			else if (t > 1)
			{
				dx = pt.X - p2.X;
				dy = pt.Y - p2.Y;

				FixVec2 v = p1 + t * (p2 - p1);
				crossVector = (v - pt);

			}
			else
			{
				// Example: pt (1,1) against (0,0)-(2,0) gives t = 0.5, closest point (1,0),
				// crossVector (0,-1) and a squared distance of 1.
				FixVec2 closest = new FixVec2(p1.X + t * dx, p1.Y + t * dy);
				dx = pt.X - closest.X;
				dy = pt.Y - closest.Y;

				crossVector = (closest - pt);
			}

			// Squared distance, so callers compare it against a squared radius.
			return dx * dx + dy * dy;
		}
			
		#endregion

		#region non-SAT
		public static PolygonCollisionResult circleCircleCollisionNoSAT(Circle circleA, Circle circleB)
		{
			PolygonCollisionResult result = new PolygonCollisionResult();
			result.Intersect = false;

			FixVec2 centerDistance = circleA.Center - circleB.Center;
			Fix totalRadius = circleA.Radius + circleB.Radius;
			Fix centerDistanceSqr = centerDistance.X * centerDistance.X + centerDistance.Y * centerDistance.Y;
			// Strict comparison: circles that exactly touch do not count.
			if (centerDistanceSqr < totalRadius * totalRadius)
			{
				result.Intersect = true;
				IntersetInfo interset = new IntersetInfo ();
				// The tangent direction at the contact; crossVector stays at its default.
				interset.IntersetEdge = new FixVec2 (centerDistance.y, -centerDistance.x);
				result.IntersetInfo.Add (interset);
			}

			return result;
		}

		public static bool circleCircleCollisionSAT(Circle circleA, Circle circleB)
		{
			bool result = false;

			FixVec2 centerDistance = circleA.Center - circleB.Center;
			Fix totalRadius = circleA.Radius + circleB.Radius;
			Fix centerDistanceSqr = centerDistance.X * centerDistance.X + centerDistance.Y * centerDistance.Y;
			if (centerDistanceSqr < totalRadius * totalRadius)
			{
				result = true;
			}

			return result;
		}

		/// <summary>
		/// Tests the circle against every polygon edge in turn, wrapping the last vertex to the
		/// first. Each edge within the radius (inclusive) is recorded, so a circle at a corner can
		/// produce two entries.
		/// </summary>
		public static PolygonCollisionResult circlePolygonCollisionNoSAT(Circle circleA, Polygon polygonB)
		{
			PolygonCollisionResult result = new PolygonCollisionResult();
			result.Intersect = false;

			for (int i = 0; i < polygonB.Points.Count; i++)
			{
				int j = i + 1;
				if (j == polygonB.Points.Count)
				{
					j = 0;
				}

				FixVec2 crossVector = new FixVec2 ();
				Fix sqrDis = FindDistanceToSegment (circleA.Center, polygonB.Points [i], polygonB.Points [j], ref crossVector);
				if (sqrDis <= circleA.RadiusSquared)
				{
					IntersetInfo interset = new IntersetInfo ();
					interset.IntersetEdge = polygonB.Points [i] - polygonB.Points [j];

					// crossVector points from the center to the nearest edge point, at distance d
					// no greater than Radius. Subtracting its unit vector times Radius plus the
					// margin Fix.Ratio(1, 100) flips it away from the edge, with length Radius +
					// margin - d. Example: Radius 1 and d 0.6 give a push of 0.4 plus the margin.
					interset.crossVector = crossVector - crossVector.Normalize () * (circleA.Radius + Fix.Ratio(1, 100));
					result.IntersetInfo.Add (interset);
				}
			}

			if (result.IntersetInfo.Count > 0)
			{
				result.Intersect = true;
			}

			return result;
		}
		#endregion

		#region SAT
		/// <summary>
		/// Uses the polygon's edge axes plus one extra axis toward the vertex nearest the circle
		/// center. The extra axis catches a circle beyond a corner, which the edge axes alone would
		/// report as overlapping.
		/// </summary>
		public static bool circlePolygonCollisionSAT(Circle circleA, Polygon polygonB)
		{
			bool intersect = true;
			int edgeCountB = polygonB.Edges.Count;
			for (int i = 0; i < edgeCountB; i++)
			{
				FixVec2 edge = polygonB.Edges [i];
				// Perpendicular of a unit edge, so the axis has unit length, which ProjectCircle
				// needs because it adds the radius unscaled.
				FixVec2 axis = new FixVec2 (-edge.Y, edge.X);
				Fix minA = 0;
				Fix minB = 0;
				Fix maxA = 0;
				Fix maxB = 0;
				ProjectCircle (axis,circleA, ref minA, ref maxA);
				ProjectPolygon (axis, polygonB, ref minB, ref maxB);
				// A positive gap on any axis proves separation; a zero gap, where the shapes
				// touch, still counts as overlap.
				if (IntervalDistance (minA, maxA, minB, maxB) > 0.0f)
				{
					intersect = false;
				}

				if (!intersect)
				{
					break;
				}
			}
			if (intersect)
			{
				// Squared distances are enough to pick the nearest vertex.
				Fix distSq= Fix.MaxValue;
				int shiftPolygonIndex = -1;

				// Find the polygon vertex that's closest to center of the circle.  
				// The approximation of the approximation is that we'll cross only  
				// the axis closest to that particular vertex.  
				for (int i = 0; i < polygonB.Points.Count; i++)
				{
					FixVec2 temp = circleA.Center - polygonB.Points [i];
					Fix td = temp.x * temp.x + temp.y * temp.y;
					if (td < distSq)
					{
						distSq = td;
						shiftPolygonIndex = i;
					}

				}

				// The shifted axis is the one that cuts the approximation of the circle closest to the polygon's corner.  
				FixVec2 shiftedAxis =  polygonB.Points [shiftPolygonIndex] - circleA.Center;
				// Normalized for the same reason as the edge axes.
				FixVec2 normalizedShiftedAxis = shiftedAxis.Normalize ();
				Fix minA = 0;
				Fix minB = 0;
				Fix maxA = 0;
				Fix maxB = 0;
				ProjectCircle (normalizedShiftedAxis, circleA, ref minA, ref maxA);
				ProjectPolygon (normalizedShiftedAxis, polygonB, ref minB, ref maxB);
				if (IntervalDistance (minA, maxA, minB, maxB) > 0.0f)
				{
					intersect = false;
				}
			}

			return intersect;
		}

		/// <summary>
		/// The polygons overlap only if their projections overlap on every axis from both polygons'
		/// unique edges. Unit axes aren't needed here, because both projections scale equally.
		/// </summary>
		public static bool PolygonCollision(Polygon polygonA, Polygon polygonB)
		{
			bool intersect = true;
			int edgeCountA = polygonA.Edges.Count;
			int edgeCountB = polygonB.Edges.Count;
			FixVec2 edge;
			int edgeCount = edgeCountA + edgeCountB;
			for (int i = 0; i < edgeCount; i++)
			{
				// Indices below edgeCountA take A's edges, the rest take B's.
				if (i < edgeCountA)
				{
					edge=polygonA.Edges [i];
				}
				else
				{
					edge=polygonB.Edges [i - edgeCountA];
				}
				FixVec2 axis = new FixVec2 (-edge.Y, edge.X);

				Fix minA = 0;
				Fix minB = 0;
				Fix maxA = 0;
				Fix maxB = 0;
				ProjectPolygon (axis, polygonA, ref minA, ref maxA);
				ProjectPolygon (axis, polygonB, ref minB, ref maxB);
				if (IntervalDistance (minA, maxA, minB, maxB) > 0.0f)
				{
					intersect = false;
				}
				if (!intersect)
				{
					break;
				}
			}

			return intersect;
		}

		/// <summary>
		/// Gap between two intervals: positive when separated, zero when touching, negative when
		/// overlapping. Example: [0,2] and [3,5] give 1, while [0,4] and [3,5] give -1.
		/// </summary>
		public static Fix IntervalDistance(Fix minA, Fix maxA, Fix minB, Fix maxB)
		{
			if (minA < minB)
			{
				return minB - maxA;
			}
			else
			{
				return minA - maxB;
			}
		}

		/// <summary>
		/// The circle's interval is the center's projection plus and minus the radius.
		/// </summary>
		public static void ProjectCircle(FixVec2 axis,Circle circle, ref Fix min,ref Fix max)
		{
			Fix dotProduct = axis.Dot (circle.Center);
			min = dotProduct;
			max = dotProduct;

			min = min - circle.Radius;
			max = max + circle.Radius;
		}

		public static void ProjectPolygon(FixVec2 axis,Polygon polygon,ref Fix min,ref Fix max)
		{
			// Seeds min and max from the first vertex, so the polygon needs at least one point.
			Fix dotProduct = axis.Dot (polygon.Points [0]);
			min = dotProduct;
			max = dotProduct;
			for (int i = 1; i < polygon.Points.Count; i++)
			{
				dotProduct = polygon.Points[i].Dot(axis);
				// else-if is enough: since min and max both start at the first value, a value
				// below min cannot also be above max.
				if (dotProduct < min)
				{
					min = dotProduct;
				}
				else if (dotProduct > max)
				{
					max = dotProduct;
				}
			}
		}
		#endregion
	}
}
