using UnityEngine;

public static class Tools
{
  public static bool IsPointInsideTriangle(ref Vector3 point, ref Vector3 triangle0, ref Vector3 triangle1, ref Vector3 triangle2)
  {
    // The normal from triangle0, 1, 2 sets the winding that the inside test follows.
    Vector3 triangleNormal = Vector3.Cross(triangle1 - triangle0, triangle2 - triangle0);
    return Tools.IsPointInsideTriangle(ref point, ref triangle0, ref triangle1, ref triangle2, ref triangleNormal);
  }
  
  public static bool IsPointInsideTriangle(ref Vector3 point, ref Vector3 triangle0, ref Vector3 triangle1, ref Vector3 triangle2, ref Vector3 triangleNormal)
  {
    // Invalid triangle.
    if(Vector3.Cross(triangle1 - triangle0, triangle2 - triangle0) == Vector3.zero)
      return false;

    Vector3 Q0 = triangle0 - point;
    Vector3 Q1 = triangle1 - point;
    Vector3 Q2 = triangle2 - point;

    // Outside triangle.
    if(Vector3.Dot(Vector3.Cross(Q0, Q1), triangleNormal) < 0.0f ||
       Vector3.Dot(Vector3.Cross(Q1, Q2), triangleNormal) < 0.0f ||
       Vector3.Dot(Vector3.Cross(Q2, Q0), triangleNormal) < 0.0f)
      return false;

    // Inside triangle.
    return true;
  }
}

public class Edge
{
	public int index; // An edge may have more than one indices associated by reference to 2D/3D contours of the original mesh.
	public Point point0, point1; // Two ends of an edge.
	public Vector3 line;
	
	public Edge(Point point0, Point point1)
	{
		this.point0 = point0;
		this.point1 = point1;
		// The edge vector from point0 to point1 is computed once here and is not updated if the
		// points move later.
		line = point1.position - point0.position;
	}
}
