using UnityEngine;
using System.Collections.Generic;

// A touchable part: whether it is selected, and its highlight while it is. The highlight swaps the
// materials of the part's renderers (its own and its children's, down to the next TouchAnim) for
// copies tinted yellow, and puts the kept originals back afterwards.
[AddComponentMenu("Objects/TouchAnim")]
public class TouchAnim : MonoBehaviour
{
	public bool highlightOnSelect = true;

	private bool selected;
	private bool highlighted;
	private List<Renderer> renderers = new List<Renderer>();
	private List<Material[]> originalMaterials = new List<Material[]>();

	public bool GetSelected()
	{
		return selected;
	}

	public void OnSelected()
	{
		selected = true;
		ShowHighlight(true);
	}

	public void OnDeselected()
	{
		selected = false;
		ShowHighlight(false);
	}

	// Hiding leaves the part selected (a screenshot is taken without the highlight).
	public void ShowHighlight(bool show)
	{
		show = show && selected && highlightOnSelect;
		if (show == highlighted)
			return;
		highlighted = show;
		if (show)
		{
			renderers.Clear();
			originalMaterials.Clear();
			foreach (Renderer r in GetComponentsInChildren<Renderer>())
			{
				if (r.GetComponentInParent<TouchAnim>() != this)
					continue;
				Material[] materials = r.materials;
				renderers.Add(r);
				originalMaterials.Add((Material[])materials.Clone());
				for (int i = 0; i < materials.Length; i++)
					materials[i] = Highlighted(materials[i]);
				r.materials = materials;
			}
		}
		else
		{
			for (int i = 0; i < renderers.Count; i++)
				if (renderers[i])
					renderers[i].materials = originalMaterials[i];
			renderers.Clear();
			originalMaterials.Clear();
		}
	}

	public void RefreshMaterials(int index, Material mat)
	{
		RefreshMaterials(GetComponent<Renderer>(), index, mat);
	}

	// A lasting change also goes to the kept originals, so that ending the highlight shows it.
	public void RefreshMaterials(Renderer r, int index, Material mat)
	{
		if (!r)
			return;
		int kept = renderers.IndexOf(r);
		if (kept >= 0)
			originalMaterials[kept][index] = mat;
		Material[] materials = r.materials;
		materials[index] = kept >= 0 ? Highlighted(mat) : mat;
		r.materials = materials;
	}

	private static Material Highlighted(Material mat)
	{
		if (!mat)
			return mat;
		Material copy = new Material(mat);
		copy.color = Color.Lerp(mat.color, Color.yellow, 0.5f);
		return copy;
	}
}
