/*
 * Fills a row with five cells whose types are drawn at random from the controller's weights. It
 * also puts a possible bonus on an empty cell, adds borders at both ends and then requests
 * obstacles. destroy resets the counts and bonus markers and pools every child so the row can be
 * reused. The choices read prevRow, the row directly below, which must exist whenever obstacles or
 * bonuses are allowed.
 */
using UnityEngine;

using branoren;




[AddComponentMenu("Scripts/Tower/SkyscraperRowCompound")]
public class SkyscraperRowCompound:SkyscraperRow
{

	public override void destroy()
	{
		base.destroy();
		
		containsBonus = false;
		containsStarIndex = -1;
		
		for(int i = 0; i < items.Length; i ++)
		{
			items[i] = null;
		}
		
		// init increments these counts, so a reused row would otherwise carry over the old totals.
		for(int i = 0; i < itemCounts.Length; i ++)
		{
			itemCounts[i] = 0;
		}
		
		
		// This loop ends only if poolInstance detaches each child, because index 0 is read on
		// every pass. Bonuses and borders are pooled along with the cells.
		while(transform.childCount > 0)
		{
			Transform itemTransform = transform.GetChild(0);
			ObjectPool.poolInstance(itemTransform.gameObject);
		}
		
	}
	
	public override void init(float[] probabilityScale, int rowIndex, bool allowBonus, bool allowObstacle)
	{
		
		base.init(probabilityScale, rowIndex, allowBonus, allowObstacle);
		
		SkyscraperController skyscraperController = SkyscraperController.instance;

		for(int i = 0; i < items.Length; i ++)
		{

			int type;
			
			
			if(allowObstacle)
			{
				// A hole needs the row below to have no holes and this row to have none yet, so
				// there is at most one hole per row and holes never stack. Balconies and drawers
				// are capped at two each and are skipped above a rotator. Each test uses its own
				// random draw.
				if(skyscraperController.prevRow.itemCounts[SkyscraperElement.HoleItem] == 0 && itemCounts[SkyscraperElement.HoleItem] < 1 && Random.value < probabilityScale[SkyscraperElement.HoleItem])
				{
					type = SkyscraperElement.HoleItem;
				}else
				if( !(skyscraperController.prevRow is SkyscraperRowRotator) && itemCounts[SkyscraperElement.Balcony] < 2 && Random.value < probabilityScale[SkyscraperElement.Balcony])
				{
					type = SkyscraperElement.Balcony;
				}else
				if( !(skyscraperController.prevRow is SkyscraperRowRotator) && itemCounts[SkyscraperElement.DrawerItem] < 2 && Random.value < probabilityScale[SkyscraperElement.DrawerItem])
				{
					type = SkyscraperElement.DrawerItem;
				}else
				{
					type = SkyscraperElement.EmptyItem;
				}
				
			}else
			{
				type = SkyscraperElement.EmptyItem;
			}
			
			
			GameObject elementObject;
			
			if(type == SkyscraperElement.EmptyItem)
			{
				bool hasBonus = false;
				
				// Once this row has a non-star bonus or a star, no more are placed in it. None are
				// placed above a row that holds a non-star bonus either. The argument is true when
				// the row below has its star in this same column.
				if(allowBonus && !containsBonus && containsStarIndex == -1 && !skyscraperController.prevRow.containsBonus)
				{
					BonusManager bonusManager = SkyscraperController.getBonusManagerInstance();
					GameObject bonusObject = bonusManager.createObject(skyscraperController.prevRow.containsStarIndex == i);
					
					if(bonusObject)
					{
						hasBonus = true;
						
						// The bonus sits in the middle of the cell's height. For column 3 it goes
						// to (6, 1.25, 0.3).
						Vector3 bonusPosition = new Vector3(SkyscraperElement.itemSize.x * i, SkyscraperElement.itemSize.y / 2, .3f);
						
						bonusObject.transform.parent = transform;					
						bonusObject.transform.localPosition = bonusPosition;
						
						BonusController bonus = bonusObject.GetComponent<BonusController>();
						
						if(bonus.type == BonusController.Type.Star)
						{
							containsStarIndex = i;	
						}else
						{
							containsBonus = true;
						}
					}
					
				}
				
				
				// Cells holding a bonus use Element_4. Row indices that are multiples of 8
				// alternate Element_1 and Element_4 starting at column 0, and other multiples of 4
				// alternate Element_2 and Element_1. For example, row 12 gets 2, 1, 2, 1, 2.
				if(hasBonus)
				{
					elementObject = ObjectPool.getInstance("Element_4");
				}else 
				if(rowIndex % 8 == 0)
				{
					if(i % 2 == 0)
					{
						elementObject = ObjectPool.getInstance("Element_1");
					}else
					{
						elementObject = ObjectPool.getInstance("Element_4");
					}
				}else
				if(rowIndex % 4 == 0)
				{
					if(i % 2 == 0)
					{
						elementObject = ObjectPool.getInstance("Element_2");
					}else
					{
						elementObject = ObjectPool.getInstance("Element_1");
					}
				}else
				{
					elementObject = ObjectPool.getInstance("Element_1");
				}
				
				
			}else
			{
				// Non-empty cells use prefabElementList indexed by type id, so the list order must
				// match the type ids.
				elementObject = ObjectPool.getInstance(skyscraperController.prefabElementList[type]);
			}
			
			
			elementObject.transform.parent = transform;
			
			// Cells sit at x = 0, 2, 4, 6 and 8.
			Vector3 elementPosition = new Vector3(SkyscraperElement.itemSize.x * i, 0 , 0);
			elementObject.transform.localPosition = elementPosition;
			elementObject.transform.localRotation = Quaternion.identity;
			
			items[i] = elementObject.GetComponent<SkyscraperElement>();
			items[i].type = type;
			
			// Empty cells are counted too, so the counts for a row always add up to five after
			// init.
			itemCounts[type]++;
			
			if(i == 0)
			{
				base.addBorderLeft(transform);
			}
			
			if(i == COLUMN_COUNT - 1)
			{
				base.addBorderRight(transform);
			}
		}
		
		addObstacles();
	}
	
	/// <summary>
	/// Joins the type ids with commas, for example "0,1,0,3,0". It needs every entry of items set,
	/// so it only works between init and destroy.
	/// </summary>
	public override string ToString()
	{
		string s = string.Empty;
		for(int i = 0; i < items.Length - 1; i ++)
		{
			s += items[i].type + ",";
		}
		
		s += items[items.Length - 1].type; 
		
		return s;
	}

}
