using UnityEngine;

public class RectTransformUtilityExtension
{
	public static Vector2 WorldToRealScreenPoint(RectTransform canvasRectTransform, Vector2 canvasScale, Vector3 worldPoint)
	{
		Vector2 point = RectTransformUtility.WorldToScreenPoint(null, worldPoint);
		point = Vector2.Scale(point - canvasRectTransform.anchoredPosition, canvasScale);
		point += canvasRectTransform.anchoredPosition;
		point = new Vector2(point.x, Screen.height - point.y);

		return point;
	}

	public static Vector2 MouseToRealMousePoint(RectTransform canvasRectTransform, Vector2 canvasScale, Vector3 mousePoint)
	{
		Vector2 point = new Vector2(mousePoint.x, Screen.height - mousePoint.y);
		point = new Vector2((point - canvasRectTransform.anchoredPosition).x / canvasScale.x,
		                    (point - canvasRectTransform.anchoredPosition).y / canvasScale.y);
		point += canvasRectTransform.anchoredPosition;
		point = new Vector2(point.x, Screen.height - point.y);
		
		return point;
	}
}
