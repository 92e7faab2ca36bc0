using UnityEngine;

// A renderer within a touchable part whose materials other components change (LinkedMaterial): the
// change goes through the part's TouchAnim, which keeps the originals while the part is highlighted.
[AddComponentMenu("Objects/TouchAnimLinked")]
public class TouchAnimLinked : MonoBehaviour
{
	public void RefreshMaterials(int index, Material mat)
	{
		Renderer r = GetComponent<Renderer>();
		TouchAnim touchAnim = GetComponentInParent<TouchAnim>();
		if (touchAnim)
		{
			touchAnim.RefreshMaterials(r, index, mat);
			return;
		}
		Material[] materials = r.materials;
		materials[index] = mat;
		r.materials = materials;
	}
}
