/*
 * Exercises the drawing layer's geometry without rendering. Triangulation is checked by sampling a
 * grid and counting the triangles over each point against an even-odd inside test; a rectangle's
 * transformed corners show which matrix it took when it was made; and stroke outlines are checked
 * by their summed triangle area and bounding box. Draw is set up once for the class and, being
 * static, its stroke weight and matrix stack carry from call to call, so a test that pushes must
 * pop.
 */
using System;
using UnityEngine;
using Xunit;

public class DrawTests {
	/// <summary>
	/// A static constructor runs once before the first test of the class, so every test shares this
	/// one camera.
	/// </summary>
	static DrawTests() {
		Draw.Init(new GameObject("Main Camera").AddComponent<Camera>());
	}

	[Fact]
	public void TriangulateCoversConvexAndConcavePolygonsOnce() {
		// The hexagon is convex, the L shape has a reflex corner at (3, 3), and the ten-point star
		// alternates radius 10 and 4, giving five reflex corners; each is also tested reversed to
		// cover both windings.
		Vect2[] hexagon = { new Vect2(0, 0), new Vect2(4, -2), new Vect2(8, 0), new Vect2(8, 5), new Vect2(4, 7), new Vect2(0, 5) };
		Vect2[] lShape = { new Vect2(0, 0), new Vect2(10, 0), new Vect2(10, 3), new Vect2(3, 3), new Vect2(3, 10), new Vect2(0, 10) };
		Vect2[] star = new Vect2[10];
		for (int i = 0; i < star.Length; i++) {
			float r = (i % 2 == 0) ? 10f : 4f;
			float a = i * (float)Math.PI * 2f / star.Length;
			star[i] = new Vect2(r * (float)Math.Cos(a), r * (float)Math.Sin(a));
		}
		foreach (Vect2[] polygon in new[] { hexagon, lShape, star }) {
			AssertCoveredOnce(polygon);
			Vect2[] reversed = (Vect2[])polygon.Clone();
			Array.Reverse(reversed);
			AssertCoveredOnce(reversed);
		}
	}

	[Fact]
	public void ShapeTakesTheTranslatedAndRotatedMatrix() {
		Draw.Push();
		Draw.Translate(100, 50);
		Draw.Rotate(Draw.HALF_PI);
		// This rectangle is made while the translated and rotated matrix is current; the one after
		// Pop is made under the restored matrix.
		DRect rect = Draw.Rect(10, 0, 20, 10);
		Draw.Pop();
		DRect after = Draw.Rect(10, 0, 20, 10);

		rect.Transform();
		after.Transform();

		// (x, y) turns to (-y, x), then moves by (100, 50).
		AssertPoint(100, 60, rect.transformedFill[0]);
		// Corners run (x, y), (x+w, y), (x+w, y+h), (x, y+h): (30, 0) turns to (0, 30) and moves
		// to (100, 80).
		AssertPoint(100, 80, rect.transformedFill[1]);
		AssertPoint(90, 80, rect.transformedFill[2]);
		AssertPoint(90, 60, rect.transformedFill[3]);
		// After Pop nothing moves: the third corner stays at (10 + 20, 0 + 10).
		AssertPoint(30, 10, after.transformedFill[2]);
	}

	[Fact]
	public void StrokeTrianglesFollowTheWeight() {
		Draw.StrokeWeight(4);
		// The weight set just above is what this rectangle and line are built with.
		DRect rect = Draw.Rect(0, 0, 20, 10);
		DLine line = Draw.Line(0, 0, 10, 0);

		rect.UpdateStroke();
		rect.Transform();
		// The stroke straddles the outline: with weight 4 the outer box is 24 × 14 = 336 and the
		// inner one 16 × 6 = 96, leaving 240, and the box reaches 2 past each side.
		Assert.Equal(240f, StrokeArea(rect), 3);
		AssertBounds(-2, -2, 22, 12, rect.transformedStroke);

		rect.strokeWeight = 8;
		// Setting the weight marks the stroke dirty and UpdateStroke rebuilds it: weight 8 gives
		// 28 × 18 − 12 × 2 = 504 − 24 = 480.
		Assert.True(rect.dirtyStroke);
		rect.UpdateStroke();
		rect.Transform();
		Assert.Equal(480f, StrokeArea(rect), 3);
		AssertBounds(-4, -4, 24, 14, rect.transformedStroke);

		line.UpdateStroke();
		line.Transform();
		// A line has no fill, and its stroke is two triangles covering exactly 10 × 4 = 40, so
		// nothing extends past the end points.
		Assert.Empty(line.triangles);
		Assert.Equal(6, line.strokeTriangles.Length);
		Assert.Equal(40f, StrokeArea(line), 3);
	}

	static void AssertCoveredOnce(Vect2[] polygon) {
		// n vertices must give n − 2 triangles of 3 indices each, so the hexagon gives 12. The
		// grid starts at odd offsets so samples miss the integer vertices and most edges, where
		// the strict test below counts nothing, and it spans about ±11 to cover the star's radius
		// 10.
		int[] tri = DShape.Triangulate(polygon);
		Assert.Equal((polygon.Length - 2) * 3, tri.Length);
		for (float x = -11.03f; x < 11; x += 0.5f) {
			for (float y = -11.21f; y < 11; y += 0.5f) {
				int covering = 0;
				for (int i = 0; i < tri.Length; i += 3) {
					if (InTriangle(x, y, polygon[tri[i]], polygon[tri[i + 1]], polygon[tri[i + 2]])) covering++;
				}
				Assert.Equal(InPolygon(x, y, polygon) ? 1 : 0, covering);
			}
		}
	}

	static bool InTriangle(float x, float y, Vect2 a, Vect2 b, Vect2 c) {
		// Inside when all three edge cross products share a sign, which works for either winding;
		// a point on an edge gives 0 and counts as outside.
		float d1 = Cross(a, b, x, y), d2 = Cross(b, c, x, y), d3 = Cross(c, a, x, y);
		return (d1 > 0 && d2 > 0 && d3 > 0) || (d1 < 0 && d2 < 0 && d3 < 0);
	}

	static float Cross(Vect2 a, Vect2 b, float x, float y) {
		// The z of (b − a) × (p − a): positive when p lies to the left of the line from a to b,
		// with y up.
		return (b.x - a.x) * (y - a.y) - (b.y - a.y) * (x - a.x);
	}

	static bool InPolygon(float x, float y, Vect2[] p) {
		// Even-odd rule: a ray from the point toward +x flips inside at each edge it crosses; the
		// strict y comparison counts a vertex on the ray once.
		bool inside = false;
		for (int i = 0, j = p.Length - 1; i < p.Length; j = i++) {
			if ((p[i].y > y) != (p[j].y > y) && x < (p[j].x - p[i].x) * (y - p[i].y) / (p[j].y - p[i].y) + p[i].x) inside = !inside;
		}
		return inside;
	}

	static float StrokeArea(Drawable drawable) {
		// Absolute areas make the sum independent of winding; overlapping triangles would push it
		// above the ring's area, so an exact expected area also checks for overlap.
		float area = 0f;
		for (int i = 0; i < drawable.strokeTriangles.Length; i += 3) {
			Vect2 a = drawable.transformedStroke[drawable.strokeTriangles[i]];
			Vect2 b = drawable.transformedStroke[drawable.strokeTriangles[i + 1]];
			Vect2 c = drawable.transformedStroke[drawable.strokeTriangles[i + 2]];
			area += Math.Abs(Cross(a, b, c.x, c.y)) * 0.5f;
		}
		return area;
	}

	static void AssertBounds(float xMin, float yMin, float xMax, float yMax, Vect2[] points) {
		// Bounding box of the points, compared corner by corner to three places.
		float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
		foreach (Vect2 p in points) {
			x0 = Math.Min(x0, p.x); y0 = Math.Min(y0, p.y); x1 = Math.Max(x1, p.x); y1 = Math.Max(y1, p.y);
		}
		AssertPoint(xMin, yMin, new Vect2(x0, y0));
		AssertPoint(xMax, yMax, new Vect2(x1, y1));
	}

	static void AssertPoint(float x, float y, Vect2 v) {
		Assert.Equal(x, v.x, 3);
		Assert.Equal(y, v.y, 3);
	}
}
