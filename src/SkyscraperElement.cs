/*
 * Defines the element type ids that index SkyscraperRow.itemCounts and the controller's weights,
 * plus the 2 by 2.5 by 1 cell size used to place rows.
 */
using UnityEngine;

using branoren;

[AddComponentMenu("Scripts/Tower/SkyscraperElement")]
public class SkyscraperElement:ObjectBase
{
	public const int ItemCount = 4;
	
	public static readonly Vector3 itemSize = new Vector3(2, 2.5f, 1f);
	
	public static readonly int EmptyItem = 0;
	public static readonly int Balcony = 1;
	public static readonly int DrawerItem = 2;
	public static readonly int HoleItem = 3;
	
	public int type = -1;
	
	public float lertTime;
	

}
