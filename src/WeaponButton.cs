/*
 * One slot in the weapon bar: it stores which weaponList entry it shows, its icon and its key.
 * Each frame it shows either the normal or the highlight graphic according to isSelected, which
 * WeaponUI sets.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/WeaponButton")]
[System.Serializable()]
public class WeaponButton : MonoBehaviour {
    
    public KeyCode buttonKeyCode;
	
	[SerializeField]
	private int weaponIdx;
	public bool isSelected;
	public Image buttonGraphic;
	public Image highlightGraphic;
	public Image buttonIcon;

	public int WeaponIndex
	{
		get {
			return weaponIdx;
		}
		set {
			weaponIdx = value;
		}
	}

	public Sprite WeaponSprite {
		get {
			return buttonIcon.sprite;
		}
		set {
			buttonIcon.sprite = value;
		}
	}

	void Update() {
		if(isSelected) {
			buttonGraphic.enabled = false;
			highlightGraphic.enabled = true;
		} else {
			buttonGraphic.enabled = true;
			highlightGraphic.enabled = false;
		}
	}
	
}
