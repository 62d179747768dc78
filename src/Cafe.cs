using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One place of the cafe: areas 0-9 small, 10 and 11 large, 12 and 13 the second seats of 10 and 11.
/// </summary>
public class Area
{
	private int m_areaIndex;

	public Area( int areaIndex )
	{
		m_areaIndex = areaIndex;
		CharacterIndexInArea = ( int )CharacterManager.CharacterID.NONE;
	}

	public int AreaIndex { get { return m_areaIndex; } }

	public Item ItemInArea { get; internal set; }

	/// <summary>
	/// The visitor sitting here, or CharacterID.NONE.
	/// </summary>
	public int CharacterIndexInArea { get; internal set; }
}

/// <summary>
/// The player's cafe: theme, items in the areas, coffee bags and machines, visitors and their sales.
/// </summary>
public class Cafe
{
	public const int AREA_COUNT = 14;
	public const int MAX_INTEREST_LEVEL = 4;

	/// <summary>
	/// Saved state of the cafe.
	/// </summary>
	internal class State
	{
		public int Theme;
		public int[] AreaItems;
		public int[] AreaCharacters;
		public int[] ItemCounts;
		public int[] CoffeeCounts;
		public int[] MachineCoffees;
		public float[] MachineVolumes;
		public List<int> Sales;
		public List<int> OwnedThemes;
	}

	private List<Item> m_itemList = new List<Item>();
	private List<Coffee> m_coffeeList = new List<Coffee>();
	private Coffee[] m_coffeeSet = new Coffee[2];
	private Area[] m_areas = new Area[AREA_COUNT];
	private List<int> m_salesListArea = new List<int>();
	private List<int> m_ownedThemes = new List<int> { 0 };

	public Cafe( GameDatabase database )
	{
		for( int i = 0; i < database.ItemData.Length; ++i )
		{
			m_itemList.Add( new Item( i, database.ItemData[i] ) );
		}
		for( int i = 0; i < database.CoffeeData.Length; ++i )
		{
			m_coffeeList.Add( new Coffee( i, database.CoffeeData[i] ) );
		}
		for( int i = 0; i < AREA_COUNT; ++i )
		{
			m_areas[i] = new Area( i );
		}

		// Machine 0 starts with the free coffee, empty.
		m_coffeeSet[0] = m_coffeeList[0];
	}

	/// <summary>
	/// 0-11 (THEME1-12); the theme prefabs follow PrefabID.CafeSquare in this order.
	/// </summary>
	public int CafeTheme { get; set; }

	public List<Item> ItemList { get { return m_itemList; } }

	public List<Coffee> CoffeeList { get { return m_coffeeList; } }

	/// <summary>
	/// The coffee in each of the two machines (machine 1 may be empty: null).
	/// </summary>
	public Coffee[] CoffeeSet { get { return m_coffeeSet; } }

	public Area[] CurrentAreaArray { get { return m_areas; } }

	/// <summary>
	/// Coins left by each visit, until SalesScene collects them.
	/// </summary>
	public List<int> SalesListArea { get { return m_salesListArea; } }

	/// <summary>
	/// Theme 0 is the cafe's own; the others are bought in ThemeScene.
	/// </summary>
	public bool IsThemeOwned( int theme )
	{
		return m_ownedThemes.Contains( theme );
	}

	public void UnlockTheme( int theme )
	{
		if( !m_ownedThemes.Contains( theme ) )
		{
			m_ownedThemes.Add( theme );
		}
	}

	/// <summary>
	/// The cafe has been upgraded: all areas and the second machine are open.
	/// </summary>
	public bool IsCafeExpanded
	{
		get
		{
			return DataManager.Instance != null
				&& ( bool )DataManager.Instance.Get( DataManager.DataID.HasUpgradedCafe );
		}
	}

	/// <summary>
	/// Fills the machine with this coffee (whatever was in it is gone).
	/// </summary>
	public void SetCoffee( Coffee coffee, int machineIndex )
	{
		Coffee previous = m_coffeeSet[machineIndex];
		if( previous != null )
		{
			previous.SetVolume( machineIndex, 0f );
		}
		m_coffeeSet[machineIndex] = coffee;
		if( coffee != null )
		{
			coffee.SetVolume( machineIndex, coffee.FullVolume );
		}
	}

	/// <summary>
	/// Puts an item in an area (null takes it away). A large item in area 10 (11) also fills its
	/// second seat 12 (13) and takes the place of small areas 3 and 4 (8 and 9), and the other way
	/// round. Visitors of an area left without an item go.
	/// </summary>
	public void SetItemInArea( int areaIndex, Item item )
	{
		m_areas[areaIndex].ItemInArea = item;
		if( areaIndex == 10 || areaIndex == 11 )
		{
			m_areas[areaIndex + 2].ItemInArea = item;
			if( item != null )
			{
				int firstSmall = ( areaIndex == 10 ) ? 3 : 8;
				m_areas[firstSmall].ItemInArea = null;
				m_areas[firstSmall + 1].ItemInArea = null;
			}
		}
		else if( item != null && ( areaIndex == 3 || areaIndex == 4 ) )
		{
			m_areas[10].ItemInArea = null;
			m_areas[12].ItemInArea = null;
		}
		else if( item != null && ( areaIndex == 8 || areaIndex == 9 ) )
		{
			m_areas[11].ItemInArea = null;
			m_areas[13].ItemInArea = null;
		}

		foreach( Area area in m_areas )
		{
			if( area.ItemInArea == null )
			{
				area.CharacterIndexInArea = ( int )CharacterManager.CharacterID.NONE;
			}
		}
	}

	/// <summary>
	/// The visitors, chosen anew at each start and each return to the game (the time away):
	/// - Nobody comes without an item placed and coffee in a machine.
	/// - Each open area that holds an item seats one character; a character whose favourite item is
	///   there sits first, the others in random order.
	/// - Each visitor drinks a cup from a machine (machine 0 first) and leaves its price in coins in
	///   SalesListArea; when the machines are dry, nobody more sits.
	/// - Each visit raises VisitCount and the interest level by one, up to 4. Level 2 gives the note,
	///   level 3 CG 1, level 4 CG 2; a visit at level 4, once CG 2 has been seen, gives the
	///   second-visit CG of the characters that have one (LocalizationText SENPAILIST8-10, shown as
	///   levels 1-5).
	/// </summary>
	public void ChooseVisitors()
	{
		foreach( Area area in m_areas )
		{
			area.CharacterIndexInArea = ( int )CharacterManager.CharacterID.NONE;
		}

		if( CharacterManager.Instance == null )
		{
			return;
		}

		List<Area> seats = new List<Area>();
		foreach( Area area in m_areas )
		{
			if( area.ItemInArea != null && _IsAreaOpen( area.AreaIndex ) )
			{
				seats.Add( area );
			}
		}

		List<Character> guests = new List<Character>();
		foreach( Character character in CharacterManager.Instance.CharacterList )
		{
			if( character != null )
			{
				guests.Insert( Random.Range( 0, guests.Count + 1 ), character );
			}
		}

		// Favourites first
		foreach( Area seat in seats.ToArray() )
		{
			Character guest = guests.Find( c => c.FavoriteItemIndex == seat.ItemInArea.ItemIndex );
			if( guest != null )
			{
				if( !_Visit( seat, guest ) )
				{
					return;
				}
				seats.Remove( seat );
				guests.Remove( guest );
			}
		}

		foreach( Area seat in seats )
		{
			if( guests.Count == 0 || !_Visit( seat, guests[0] ) )
			{
				return;
			}
			guests.RemoveAt( 0 );
		}
	}

	private bool _IsAreaOpen( int areaIndex )
	{
		return IsCafeExpanded || areaIndex < 5 || areaIndex == 10 || areaIndex == 12;
	}

	/// <summary>
	/// Seats the guest if a machine has a cup for him.
	/// </summary>
	private bool _Visit( Area seat, Character guest )
	{
		int machine = -1;
		for( int i = 0; i < m_coffeeSet.Length; ++i )
		{
			if( m_coffeeSet[i] != null && m_coffeeSet[i].GetVolume( i ) >= 1f )
			{
				machine = i;
				break;
			}
		}
		if( machine < 0 )
		{
			return false;
		}

		Coffee coffee = m_coffeeSet[machine];
		coffee.SetVolume( machine, coffee.GetVolume( machine ) - 1f );
		m_salesListArea.Add( coffee.SalePrice );
		seat.CharacterIndexInArea = guest.CharacterIndex;

		guest.VisitCount += 1;
		if( guest.InterestLevel < MAX_INTEREST_LEVEL )
		{
			guest.InterestLevel += 1;
			if( guest.InterestLevel == 2 )
			{
				guest.IsNoteNew = true;
			}
			else if( guest.InterestLevel == 3 && guest.CGNum >= 1 )
			{
				guest.UnlockCG( 0 );
				guest.IsCGNew = true;
			}
			else if( guest.InterestLevel == 4 && guest.CGNum >= 2 )
			{
				guest.UnlockCG( 1 );
				guest.IsCGNew2 = true;
			}
		}
		else if( GameDatabase.SECOND_CG_SPRITES.ContainsKey( guest.CharacterIndex ) && !guest.IsSecondCGUnlocked( 0 )
			&& !guest.IsCGNew2 )
		{
			guest.UnlockSecondCG();
			guest.IsCGNew2 = true;
		}
		return true;
	}

	internal State GetState()
	{
		State state = new State();
		state.Theme = CafeTheme;
		state.AreaItems = new int[AREA_COUNT];
		state.AreaCharacters = new int[AREA_COUNT];
		for( int i = 0; i < AREA_COUNT; ++i )
		{
			state.AreaItems[i] = ( m_areas[i].ItemInArea != null ) ? m_areas[i].ItemInArea.ItemIndex : -1;
			state.AreaCharacters[i] = m_areas[i].CharacterIndexInArea;
		}
		state.ItemCounts = m_itemList.ConvertAll( item => item.Count ).ToArray();
		state.CoffeeCounts = m_coffeeList.ConvertAll( coffee => coffee.Count ).ToArray();
		state.MachineCoffees = new int[m_coffeeSet.Length];
		state.MachineVolumes = new float[m_coffeeSet.Length];
		for( int i = 0; i < m_coffeeSet.Length; ++i )
		{
			state.MachineCoffees[i] = ( m_coffeeSet[i] != null ) ? m_coffeeSet[i].CoffeeIndex : -1;
			state.MachineVolumes[i] = ( m_coffeeSet[i] != null ) ? m_coffeeSet[i].GetVolume( i ) : 0f;
		}
		state.Sales = new List<int>( m_salesListArea );
		state.OwnedThemes = new List<int>( m_ownedThemes );
		return state;
	}

	internal void SetState( State state )
	{
		CafeTheme = state.Theme;
		for( int i = 0; i < AREA_COUNT; ++i )
		{
			m_areas[i].ItemInArea = ( state.AreaItems[i] >= 0 ) ? m_itemList[state.AreaItems[i]] : null;
			m_areas[i].CharacterIndexInArea = state.AreaCharacters[i];
		}
		for( int i = 0; i < m_itemList.Count; ++i )
		{
			m_itemList[i].Count = state.ItemCounts[i];
		}
		for( int i = 0; i < m_coffeeList.Count; ++i )
		{
			m_coffeeList[i].Count = state.CoffeeCounts[i];
		}
		for( int i = 0; i < m_coffeeSet.Length; ++i )
		{
			m_coffeeSet[i] = ( state.MachineCoffees[i] >= 0 ) ? m_coffeeList[state.MachineCoffees[i]] : null;
			if( m_coffeeSet[i] != null )
			{
				m_coffeeSet[i].SetVolume( i, state.MachineVolumes[i] );
			}
		}
		m_salesListArea = state.Sales;
		m_ownedThemes = state.OwnedThemes;
	}
}
