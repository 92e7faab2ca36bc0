using UnityEngine;

[System.Serializable]
public class ItemPackImage
{
	public string imageName;
	public Texture2D texture;
	// Width over height; 1 draws the image square.
	public float aspect = 1;
	public string promoText;
}
