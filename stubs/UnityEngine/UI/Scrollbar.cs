// Stand-in for the Unity engine's API (Unity is not on this machine): Scrollbar. A change of value, from code or from
// the pointer dragging along it, invokes onValueChanged.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Scrollbar : Selectable
	{
		float valueField;
		float handleSize = 0.2f;

		public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

		public float value
		{
			get { return valueField; }
			set
			{
				value = Mathf.Clamp01(value);
				if (valueField == value)
					return;
				valueField = value;
				onValueChanged.Invoke(value);
			}
		}

		// Puts the handle's middle under the pointer, along the bar's longer side (left to right, or bottom to top).
		internal void DragTo(Vector2 point)
		{
			var corners = new Vector3[4];
			((RectTransform)transform).GetWorldCorners(corners);
			Vector3 min = corners[0], max = corners[2];
			bool horizontal = max.x - min.x >= max.y - min.y;
			float length = horizontal ? max.x - min.x : max.y - min.y;
			float handle = handleSize * length;
			if (length - handle > 0f)
				value = ((horizontal ? point.x - min.x : point.y - min.y) - handle / 2f) / (length - handle);
		}
	}
}
