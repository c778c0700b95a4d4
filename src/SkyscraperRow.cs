/*
 * Base class for a row of five cells. Subclasses fill items and itemCounts in init and clear them
 * in destroy. The controller calls init after taking a row from the pool and destroy before
 * returning it. The border and obstacle helpers read prefab names and the falling manager through
 * the controller singleton.
 */
using UnityEngine;

using branoren;



[AddComponentMenu("Scripts/Tower/SkyscraperRow")]
public class SkyscraperRow:MonoBehaviour
{
	public const int COLUMN_COUNT = 5;

	[HideInInspector]
	public bool containsBonus;
	
	private int _index;
	
	/// <summary>
	/// Counts how many cells of each type this row holds, indexed by type id. The next row's
	/// choices read these counts through prevRow.
	/// </summary>
	[HideInInspector]
	public int[] itemCounts = new int[SkyscraperElement.ItemCount];

	/// <summary>
	/// Stores the column of a star bonus in this row, or -1 if there is none. The row built above
	/// reads it.
	/// </summary>
	[HideInInspector]
	public int containsStarIndex = -1;

	protected SkyscraperElement[] items = new SkyscraperElement[COLUMN_COUNT];

	private string _state = "default";
	
	private bool _isSolid = true;
	
	public virtual string state
	{
		get{return _state;}
		set{_state = value;}
	}
	
	public int index
	{
		get{return _index;}
	}
	
	public bool isSolid
	{
		get {return _isSolid;}
	}
	
	protected void addBorderLeft(Transform parent)
	{
		SkyscraperController skyscraperController = SkyscraperController.instance;
		
		// Range's upper bound is exclusive, so left borders use entries 0 or 1 and right borders
		// use entries 2 or 3. prefabBorderList therefore needs at least four entries.
		int itemID = Random.Range(0, 2);
		
		GameObject border = ObjectPool.getInstance(skyscraperController.prefabBorderList[itemID]);
		border.transform.parent = parent;
		border.transform.localPosition = new Vector3(9, 0, 0);		
	}
	
	protected void addBorderRight(Transform parent)
	{
		SkyscraperController skyscraperController = SkyscraperController.instance;
	
		int itemID = Random.Range(2, 4);
		GameObject border = ObjectPool.getInstance(skyscraperController.prefabBorderList[itemID]);
		border.transform.parent = parent;
		border.transform.localPosition = new Vector3(-1, 0, 0);
	}
	
	/// <summary>
	/// Every entry of items must already be set, which is why init calls this last. For each empty
	/// cell that the falling manager returns an object for, the object is placed at the cell's x
	/// and y at depth 0.4.
	/// </summary>
	protected void addObstacles()
	{
		FallingManager fallingManager = SkyscraperController.getFallingManagerInstance();
		
		for(int i = 0; i < items.Length; i ++)
		{
			
			SkyscraperElement skyscraperElement = items[i];
			
			if(skyscraperElement.type == SkyscraperElement.EmptyItem)
			{
				GameObject obj = fallingManager.createObject();
				
				if(obj)
				{
					Vector3 position = skyscraperElement.transform.position;
					Vector3 t = new Vector3();
					t.x = position.x;
					t.y = position.y;
					t.z = 0.5f - 0.1f;
					obj.transform.localPosition = t;
				}
			}

			
		}
	}
	
	public virtual void fracture()
	{
		_isSolid = false;
	}
	
	/// <summary>
	/// Restores solidity so that a pooled row comes back solid after an earlier fracture.
	/// </summary>
	public virtual void destroy()
	{
		_isSolid = true;
	}
	
	public virtual void init(float[] probabilityScale, int rowIndex, bool allowBonus, bool allowObstacle)
	{
		_index = rowIndex;	
	}
	
	public virtual void updateDemolish()
	{
		
		
	}

}
