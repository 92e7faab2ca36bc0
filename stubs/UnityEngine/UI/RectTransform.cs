// Stand-in for the Unity engine's API (Unity is not on this machine): RectTransform's rectangle, laid out from its anchors
// in the parent's rectangle. A root canvas that draws on the screen spans the screen (divided by its scale, which
// stands for a canvas scaler's factor), so world positions under it are screen pixels.
namespace UnityEngine
{
	public partial class RectTransform
	{
		Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
		Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
		Vector2 pivotValue = new Vector2(0.5f, 0.5f);
		Vector2 anchoredPositionValue;
		Vector2 sizeDeltaValue = new Vector2(100f, 100f);

		public Vector2 anchorMin { get { return anchorMinValue; } set { anchorMinValue = value; Place(); } }
		public Vector2 anchorMax { get { return anchorMaxValue; } set { anchorMaxValue = value; Place(); } }
		public Vector2 pivot { get { return pivotValue; } set { pivotValue = value; Place(); } }
		public Vector2 anchoredPosition { get { return anchoredPositionValue; } set { anchoredPositionValue = value; Place(); } }
		public Vector2 sizeDelta { get { return sizeDeltaValue; } set { sizeDeltaValue = value; Place(); } }

		public Rect rect
		{
			get
			{
				Vector2 size = Size();
				return new Rect(-pivotValue.x * size.x, -pivotValue.y * size.y, size.x, size.y);
			}
		}

		bool OnScreenRoot
		{
			get
			{
				var canvas = GetComponent<Canvas>();
				return parent == null && canvas != null && canvas.renderMode != RenderMode.WorldSpace;
			}
		}

		Vector2 Size()
		{
			if (OnScreenRoot)
				return new Vector2(Screen.width / localScale.x, Screen.height / localScale.y);
			if (parent is RectTransform p)
				return Vector2.Scale(p.Size(), anchorMaxValue - anchorMinValue) + sizeDeltaValue;
			return sizeDeltaValue;
		}

		// Puts the pivot where the anchors and anchoredPosition say.
		void Place()
		{
			if (gameObject == null)
				return;
			if (OnScreenRoot)
				localPosition = new Vector3(pivotValue.x * Screen.width, pivotValue.y * Screen.height, 0f);
			else if (parent is RectTransform p)
			{
				Rect r = p.rect;
				Vector2 at = r.min + Vector2.Scale(r.size, anchorMinValue + Vector2.Scale(anchorMaxValue - anchorMinValue, pivotValue)) + anchoredPositionValue;
				localPosition = new Vector3(at.x, at.y, localPosition.z);
			}
		}

		void PlaceFromRoot()
		{
			(parent as RectTransform)?.PlaceFromRoot();
			Place();
		}

		// Bottom left, top left, top right, bottom right.
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			PlaceFromRoot();
			Rect r = rect;
			fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
			fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
			fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
			fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
		}
	}
}
