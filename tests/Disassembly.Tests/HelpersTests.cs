/*
 * Covers two static helpers: a point-in-triangle test that depends on the corners' winding and
 * finds nothing inside a triangle with two equal corners, and the conversion of a mouse point into
 * a scaled, offset canvas.
 */
using UnityEngine;
using Xunit;

// The helpers other code and scenes use.
public class HelpersTests : GameTest
{
	[Fact]
	public void PointInsideTriangleFollowsTheWinding()
	{
		Vector3 a = Vector3.zero, b = Vector3.right, c = Vector3.up;
		Vector3 inside = new Vector3(0.25f, 0.25f, 0f), outside = new Vector3(1f, 1f, 0f);
		Assert.True(Tools.IsPointInsideTriangle(ref inside, ref a, ref b, ref c));
		Assert.False(Tools.IsPointInsideTriangle(ref outside, ref a, ref b, ref c));
		Assert.False(Tools.IsPointInsideTriangle(ref inside, ref a, ref b, ref b));
	}

	[Fact]
	public void MousePointConvertsIntoTheScaledCanvas()
	{
		// The expected canvas point depends on this 800x600 screen at 160 dpi as well as on the
		// scale and the offset.
		Host.SetScreen(800, 600, 160f);
		var canvas = (RectTransform)new GameObject("Canvas", typeof(RectTransform)).transform;
		canvas.anchoredPosition = new Vector2(100f, 100f);
		Vector2 point = RectTransformUtilityExtension.MouseToRealMousePoint(canvas, new Vector2(2f, 2f), new Vector3(300f, 400f, 0f));
		Assert.Equal(new Vector2(200f, 450f), point);
	}
}
