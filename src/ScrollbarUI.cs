/*
 * Detaches its own scrollbar from each sibling ScrollRect that uses it as vertical or horizontal
 * bar, then deactivates itself, leaving the children's own scrollbars in use.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/ScrollbarUI")]
public class ScrollbarUI: MonoBehaviour
{
	// Force hide parent scroll bar (children has own scrollbars)
	private void Start ()
	{
		Scrollbar scrollbar = GetComponent<Scrollbar>();
		
		foreach (Transform t in transform.parent)
		{
			ScrollRect sr = t.gameObject.GetComponent<ScrollRect>();
			
			if (sr && sr.verticalScrollbar == scrollbar)
			{
				sr.verticalScrollbar = null;
			}
		
			if (sr && sr.horizontalScrollbar == scrollbar)
			{
				sr.horizontalScrollbar = null;
			}
		}
		
		gameObject.SetActive(false);
	}
}
