/*
 * Holds store product identifiers as public static string fields and turns a field's name, given
 * as a tag, into its value through reflection, so a caller passes the field name rather than the
 * identifier. A new public static string field can be looked up this way with no change to the
 * lookup.
 */
using System.Reflection;
using UnityEngine;

public class ProductId {
	public static string[] INITPARAMS = new string[] {
		"YOUR_STORE_LICENSE_PUBLIC_KEY"
	};
	
	public static string ITEMPACK1 = "com.weldetec.demolition3d.itempack1";
	public static string ITEMPACK2 = "com.weldetec.demolition3d.itempack2";
	public static string ITEMPACK3 = "com.weldetec.demolition3d.itempack3";
	public static string ITEMPACK4 = "com.weldetec.demolition3d.itempack4";
	public static string ITEMPACK5 = "com.weldetec.demolition3d.itempack5";
	public static string ITEMPACK6 = "com.weldetec.demolition3d.itempack6";
	public static string ITEMPACK7 = "com.weldetec.demolition3d.itempack7";
	public static string ITEMPACK8 = "com.weldetec.demolition3d.itempack8";
	public static string ITEMPACK9 = "com.weldetec.demolition3d.itempack9";
	public static string ITEMPACK10 = "com.weldetec.demolition3d.itempack10";
	public static string ITEMPACK11 = "com.weldetec.demolition3d.itempack11";
	public static string VALUEPACK1 = "com.weldetec.demolition3d.valuepack1";
	public static string VALUEPACK2 = "com.weldetec.demolition3d.valuepack2";
	public static string VALUEPACK3 = "com.weldetec.demolition3d.valuepack3";
	public static string UNLOCKBOMB = "com.weldetec.Disassembly3D.UnlockBomb";
	
	public static string WEAPON_EYE = "com.weldetec.demolition3d.eye";
	public static string WEAPON_HAND = "com.weldetec.demolition3d.hand";
	public static string WEAPON_MANNEQUIN = "com.weldetec.demolition3d.mannequin";
	public static string WEAPON_CANNON = "com.weldetec.demolition3d.cannon";
	public static string WEAPON_AT4 = "com.weldetec.demolition3d.at4";
	public static string WEAPON_M2 = "com.weldetec.demolition3d.m2";
	public static string WEAPON_M240 = "com.weldetec.demolition3d.m240";
	public static string WEAPON_C4 = "com.weldetec.demolition3d.c4";
	public static string WEAPON_DYNAMITE = "com.weldetec.demolition3d.dynamite";
	public static string WEAPON_NUCLEARBOMB = "com.weldetec.demolition3d.nuclearbomb";
	public static string WEAPON_RPG7 = "com.weldetec.demolition3d.rpg7";
	public static string WEAPON_M134 = "com.weldetec.demolition3d.m134";
	public static string WEAPON_LAU68 = "com.weldetec.demolition3d.lau68";
	public static string WEAPON_M82 = "com.weldetec.demolition3d.m82";
	public static string WEAPON_TANK = "com.weldetec.demolition3d.tank";
	
	public static string FULLLIFETIMEACCESS = "com.weldetec.demolition3d.fulllifetimeaccess";
	
	/// <summary>
	/// GetField matches the exact, case-sensitive name of a public field, so the tag "WEAPON_C4"
	/// returns that field's string. A tag with no matching public field makes GetField return null,
	/// and the next line then throws a NullReferenceException. The tag "INITPARAMS" finds a string
	/// array, which the as cast turns into null.
	/// </summary>
	public static string GetProductId(string tag) {
		FieldInfo info = typeof(ProductId).GetField(tag);
		string productId = info.GetValue(null) as string;
		return productId;
	}
}
