/*
 * Builds an endless vertical column of rows. Awake registers the singleton, and Start clears the
 * "items" child and stacks 14 rows upward from y = -12. Each frame, Update adds score and moves
 * the object collector upward at the player's speed. Rows that fall 6 units below the collector
 * are sent back to the pool, and one new row is added on top for each. Row types and element
 * weights come from the current score, and other components reach this object's BonusManager,
 * DecalManager and FallingManager through the static accessors.
 */
using UnityEngine;

using branoren;
using System.Collections.Generic;
                
[AddComponentMenu("Scripts/Tower/SkyscraperController")]
public class SkyscraperController:MonoBehaviour
{
	/// <summary>
	/// This is the number of rows Start places. updateItem adds exactly one row for each row it
	/// removes, so itemList keeps this size.
	/// </summary>
	private const int count = 14;
	
	public float scoreFactor;
	
	public string[] prefabBorderList;
	public string[] prefabElementList;
	
	private PlayerController _player;
	
	private int _rowIndex;
	
	/// <summary>
	/// Holds one weight per element type, indexed by the SkyscraperElement type ids. It is
	/// rewritten before every row and handed to that row's init.
	/// </summary>
	private float[] probabilityScale;
	
	private bool _scoreDemoLimiterIsAdded = false;
	
	private Transform _itemsTransform;
	private Transform _objectCollectorTransform;
	
	public Vector3 frontPosition;

	/// <summary>
	/// These are the score-driven chances that addItem compares with Random.value to choose slider
	/// and rotator rows. rowSimple only scales the balcony and drawer weights.
	/// </summary>
	private float rowSimple;
	private float rowSlider;
	private float rowRotator;
	
	/// <summary>
	/// Holds the pooled object's name from the last rotator row. The next rotator takes the
	/// opposite direction by comparing this value with "RowRotatorLeft".
	/// </summary>
	public string prevRowRotatorType = "RowRotatorLeft";

	private List<SkyscraperRow> itemList = new List<SkyscraperRow>();
	
	private Vector3 acceleration = Vector3.zero;
	
	/// <summary>
	/// Returns the most recently added row, which is the top of the column, or null while itemList
	/// is empty.
	/// </summary>
	public SkyscraperRow prevRow
	{
		get 
		{
			if(itemList.Count == 0) return null;
			return itemList[itemList.Count - 1];
		}
	}
	
	/// <summary>
	/// Looks up the child named "player" on first access and caches it.
	/// </summary>
	public PlayerController player
	{
		get
		{
			if(_player == null)
			{
				_player = transform.Find("player").GetComponent<PlayerController>();
			}			
			return _player;
		}
	}
	
	public Transform objectCollector
	{
		get
		{
			if(_objectCollectorTransform == null)
			{
				_objectCollectorTransform = transform.Find("objectCollector");
			}			
			return _objectCollectorTransform;
		}
	}
	

	
	private static SkyscraperController _instance = null;
	
	/// <summary>
	/// Awake runs before any Start, so the rows built in Start can already reach the controller
	/// through instance.
	/// </summary>
	public void Awake()
	{
		_instance = this;
		Console.DEBUG = true;
		FPSDisplay.DEBUG = false;
		Stats.DEBUG = false;
	}
	
	public static BonusManager getBonusManagerInstance()
	{
		return SkyscraperController.instance.GetComponent<BonusManager>();
	}
	
	public static DecalManager getDecalManagerInstance()
	{
		return SkyscraperController.instance.GetComponent<DecalManager>();
	}
	
	public static FallingManager getFallingManagerInstance()
	{
		return SkyscraperController.instance.GetComponent<FallingManager>();
	}
	
	/// <summary>
	/// Throws instead of returning null if Awake has not run yet, so a missing controller fails at
	/// the point of access.
	/// </summary>
	public static SkyscraperController instance
	{
		get
		{
			if(_instance != null) 
			{
				return _instance;
			}else
			{
				throw new UnityException("SkyscraperController instance is not initialized.");
			}
		}
	}
	
	/// <summary>
	/// This property is write-only. It forwards the flag to the player when the player exists.
	/// </summary>
	public bool pause
	{
		set
		{
			if(player)player.pause = value;
		}
	}
	
	public void Start()
	{
		// The rows below read the score and the demo limit, so the settings are loaded first.
		SettingManager.init(1.0f);
		
		// The cap of 60 frames per second only takes effect while vSync is off, which is why
		// vSyncCount is set to 0.
		Application.targetFrameRate = 60;
		QualitySettings.vSyncCount = 0;
		
		_itemsTransform = transform.Find("items");
		
		Transform cautionRow = _itemsTransform.Find("RowCaution");
		
		// destroy and removing non used items
		
		while(_itemsTransform.childCount > 0)
		{
			// The loop ends only if poolInstance takes the child out of items, because index 0 is
			// read on every pass.
			Transform child = _itemsTransform.GetChild(0);
			SkyscraperRow row = child.GetComponent<SkyscraperRow>();
			row.destroy();
			ObjectPool.poolInstance(child.gameObject);
		}
		
		
		// Marks the bottom of the column. Each added row raises it by one cell height of 2.5, so
		// the 14 starting rows sit at y = -12 through 20.5.
		frontPosition = new Vector3(0, -12, 0);
		
		// redistributeProbabilityScale writes indices 0 to 3 of this array. prefabElementList
		// therefore needs at least four entries.
		probabilityScale = new float[prefabElementList.Length];
				
		for(int i = 0; i < count; i ++)
		{
			// The starting rows get no bonuses. The first row also gets no obstacles, because
			// itemList is still empty when it is built.
			addItem(false);
		}
		
		if(SettingManager.musicEnabled)
		{
			SoundPlayer.instance.setVolumeByGroup("music", 0.45f);
		}else
		{
			SoundPlayer.instance.setVolumeByGroup("music", 0);
		}
		
		if(SettingManager.soundEnabled)
		{
			SoundPlayer.instance.setVolumeByGroup("sound", 0.35f);
		}else
		{
			SoundPlayer.instance.setVolumeByGroup("sound", 0);
		}

	}
	
	/// <summary>
	/// Builds one row at frontPosition and then raises frontPosition. The type is chosen in this
	/// order: the caution row, once, when the score reaches the demo limit; then a slider; then a
	/// rotator; otherwise the default row. A slider or rotator is never placed directly above
	/// another slider or rotator, and a rotator also needs a row below with no drawer items.
	/// </summary>
	public void addItem(bool allowBonus)
	{
		redistributeProbabilityScale();
		
		GameObject rowObject;
		
		bool allowObstacle = itemList.Count > 0;
		
		// Row indices 0, 8, 16 and so on also get a border piece at the same position. It is
		// parented under items but not added to itemList.
		if(_rowIndex % 8 == 0)
		{
			GameObject border = branoren.ObjectPool.getInstance("RowBorder");
			border.transform.parent = _itemsTransform;
			border.transform.localPosition = frontPosition;
			border.transform.localRotation = Quaternion.identity;
		}
		
		
		if(!_scoreDemoLimiterIsAdded && SettingManager.score >= SettingManager.scoreDemoLimiter)
		{
			rowObject = ObjectPool.getInstance("RowCaution");
			_scoreDemoLimiterIsAdded = true;
		}else
		if(Random.value < rowSlider && !(prevRow is SkyscraperRowRotator) && !(prevRow is SkyscraperRowSlider))
		{
            rowObject = ObjectPool.getInstance("RowSlider");
		}else
		if(
            Random.value < rowRotator && 
            !(prevRow is SkyscraperRowRotator) && 
            !(prevRow is SkyscraperRowSlider) &&
            prevRow.itemCounts[SkyscraperElement.DrawerItem] == 0
        )
		{
			// Rotator rows alternate direction, so two rotators in a row, even with other rows
			// between them, always face opposite ways.
			if(prevRowRotatorType == "RowRotatorLeft")
			{
				rowObject = ObjectPool.getInstance("RowRotatorRight");
				
			}else
			{
				rowObject = ObjectPool.getInstance("RowRotatorLeft");
			}
			
		    prevRowRotatorType = rowObject.name;
		}else
		{
			rowObject = ObjectPool.getInstance("RowDefault");
		}

		rowObject.transform.parent = _itemsTransform;
		rowObject.transform.localPosition = frontPosition;
		rowObject.transform.localRotation = Quaternion.identity;

		SkyscraperRow row = rowObject.GetComponent<SkyscraperRow>();
		// Every row receives the same probabilityScale array, which is rewritten before the next
		// row is built.
		row.init(probabilityScale, _rowIndex, allowBonus,  allowObstacle);
		
		frontPosition.y += SkyscraperElement.itemSize.y;
		
		itemList.Add(row);
		
		_rowIndex++;
	}	

	/// <summary>
	/// The weights follow sine waves whose amplitude k grows with the log of the score. Balconies,
	/// drawers, sliders and rotators switch on once a = 1 + score reaches 5, 300, 500 and 1000.
	/// Below a = 16, k is negative, so the hole weight clamps to 0. Example with score 1599: a =
	/// 1600 and k = log10(100) * 0.16 = 0.32. The rotator chance is 0.32 * sin(7.564) ≈ 0.31. The
	/// slider value 0.32 * sin(9.872) is negative, so it clamps to 0. The hole weight is 0.32 *
	/// 0.08 = 0.0256.
	/// </summary>
	private void redistributeProbabilityScale()
	{
		
		float a = 1f + SettingManager.score;

		float k = Mathf.Log10(a / 16f) * 0.16f;		
		rowSimple = k * Mathf.Sin( (a + 520) / 390f) * 1;
		rowSlider = k * Mathf.Sin( (a + 2250) / 390f) * 1;
		rowRotator = k * Mathf.Sin( (a + 1350) / 390f) * 1;
				
		float p1 = rowSimple * Mathf.Sin( (a) / 110f ) * .4f + .08f;
		float p2 = rowSimple * Mathf.Sin( (a + 300) / 110f ) * .4f + .08f;
		float p4 = k * .08f;
		
		if(a < 5)
		{
			p1 = 0;
			
		}else
		{
			p1 = Mathf.Clamp(p1, 0, .5f);
		}
		
		if(a < 300)
		{
			p2 = 0;
		}else
		{
			p2 = Mathf.Clamp(p2, 0, .5f);
		}
		
		
		if(a < 500)
		{
			rowSlider = 0;
		}else
		{
			rowSlider = Mathf.Clamp(rowSlider, 0, .5f);
		}
		
		if(a < 1000)
		{
			rowRotator = 0;
		}else
		{
			rowRotator = Mathf.Clamp(rowRotator, 0, .5f);
		}
		
	
		
		p4 = Mathf.Clamp(p4 , 0 , .25f);

		probabilityScale[SkyscraperElement.EmptyItem] = 1;
		probabilityScale[SkyscraperElement.Balcony] = p1;
		probabilityScale[SkyscraperElement.DrawerItem] = p2;

		probabilityScale[SkyscraperElement.HoleItem] = p4;		
		
	}
	
	/// <summary>
	/// Writes one item element for each child of items that has a SkyscraperRow. It holds the row's
	/// comma-separated type ids and its local position as Vector3 formats it.
	/// </summary>
	private string getItemListXMLDataString()
	{
		
		string xmlString = "<itemList>\n";
		
		for(int i = 0; i < _itemsTransform.childCount; i ++)
		{
			Transform child = _itemsTransform.GetChild(i);
			SkyscraperRow skyscraperRow = child.GetComponent<SkyscraperRow>();
			if(skyscraperRow)
			{
				string itemString = "<item elements=\"" + skyscraperRow.ToString() + "\" pos=\"" + child.localPosition +"\"></item>\n";
				xmlString += itemString;
			}
		}
		
		xmlString += "</itemList>";
		return xmlString;
	}
	
	/// <summary>
	/// Wraps the row list and the falling manager's own XML in a single levelData element.
	/// </summary>
	public string toXMLString()
	{
		string xmlString = "<levelData>\n";
		
		xmlString += getItemListXMLDataString() + "\n";
		xmlString += getFallingManagerInstance().toXMLString() + "\n";
		
		xmlString += "</levelData>";
		return xmlString;
	}

	public void Update()
	{

		// Nothing runs while the time scale is zero, so a pause through timeScale freezes the
		// score and the scrolling.
		if(Time.timeScale == 0) return;
		
		if(player.state == PlayerController.State.Dead)
		{
			float volume = SoundPlayer.instance.getVolumeByGroup("music");
			// Fades the music by 0.5 per second, so the starting level of 0.45 reaches silence in
			// about 0.9 seconds.
			volume = Mathf.Clamp(volume - 0.5f * Time.deltaTime, 0, 1f);
			
			SoundPlayer.instance.setVolumeByGroup ("music", volume);
		}
		

		if(player.state != PlayerController.State.Dead && !PauseMenu.closeGame)
		{	
			float scoreBonus;
			// Pending bonus score is paid out at no more than 0.25 per frame. A bonus of 0.6 adds
			// 0.25, 0.25 and then 0.1. The threshold resets on every frame where 0.25 or less
			// remains, including frames with no bonus at all.
			if(SettingManager.scoreBonus > 0.25f)
			{
				scoreBonus = 0.25f;
				SettingManager.scoreBonus -= 0.25f;
			}else
			{			
				scoreBonus = SettingManager.scoreBonus;
				SettingManager.scoreBonus = 0;
				SettingManager.scoreBonusThershold = 0f;
			}

			
			SettingManager.score += Time.deltaTime * player.speed * scoreFactor + scoreBonus;
		}



		updateItem();
		
	}
	
	/// <summary>
	/// The collector climbs at the player's speed. The player dies when they are less than 2 units
	/// above it and their level is below 0.5.
	/// </summary>
	private void updateItem()
	{
		
		Vector3 position = _objectCollectorTransform.localPosition;
		
		position.y += Time.deltaTime * player.speed;
		_objectCollectorTransform.localPosition = position;
		
		if(player.localPosition.y < position.y + 2 && player.level < .5f)
		{
			player.die(true);
		}

		for(int i = 0; i < itemList.Count; i ++)
		{
			
			SkyscraperRow item = itemList[i];
			
			Transform t = item.transform;
			
			if(t.localPosition.y < position.y - 6)
			{
				// Stepping i back keeps the loop on the element that shifted into this slot. The
				// new row from addItem goes to the end of the list, above the collector.
				itemList.RemoveAt(i--);
				item.destroy();
				ObjectPool.poolInstance(item.gameObject);
				addItem(true);
			}
		}
	}
	
}
