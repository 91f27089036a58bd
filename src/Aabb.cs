/*
 * Tests whether the BoxCollider2D boxes of two objects overlap in world XY. Each box becomes a
 * Rect built from the transform position, the collider center and the collider size, and the Rect
 * edges are then compared.
 */
using UnityEngine;

public static class Aabb
{
	public static bool Colliding(GameObject a, GameObject b)
	{
		Rect rectA = BoxToRect(a);
		Rect rectB = BoxToRect(b);
		
		return Intersect (rectA, rectB);
	}

	/// <summary>
	/// The comparisons are strict, so boxes that only touch at an edge do not count as overlapping.
	/// </summary>
	public static bool Intersect(Rect a, Rect b)
	{
		bool above = a.yMin > b.yMax;
		bool below = a.yMax < b.yMin;
		bool left = a.xMin < b.xMax;
		bool right = a.xMax > b.xMin;

		return above && below && left && right;
	}
	
	/// <summary>
	/// The Rect is anchored at the box's top-left corner and has a negative height, so yMin is the
	/// top edge and yMax is the bottom edge. For example, position (0,0) with size (2,4) gives x
	/// -1, y 2 and yMax -2. The center x is mirrored when the root faces left.
	/// </summary>
	private static Rect BoxToRect(this GameObject obj)
	{
		BoxCollider2D bc = obj.GetComponent<BoxCollider2D>();
		
		Vector2 realCenter = obj.transform.position.V2();
		realCenter += obj.transform.root.localScale.x < 0 ? new Vector2(-bc.center.x, bc.center.y) : bc.center;
		
		realCenter.x -= bc.size.x / 2;
		realCenter.y += bc.size.y / 2;
		
		return new Rect(	realCenter.x, 
	                    	realCenter.y,
		                bc.size.x,
		                -bc.size.y);
	}

	private static Vector2 V2(this Vector3 v)
	{
		return new Vector2(v.x, v.y);
	}

}
