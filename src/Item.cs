using UnityEngine;
using System;

/// <summary>
/// A cafe item (a row of GameDatabase.ItemData): placed in an area, it seats a visitor.
/// </summary>
public class Item
{
	private int m_itemIndex;
	private string m_spriteName;
	private string m_itemName;
	private int m_itemSize;
	private bool m_isTabled;
	private int m_price;
	private bool m_isPriceInGems;
	private int m_count;

	public Item( int itemIndex, string row )
	{
		m_itemIndex = itemIndex;
		m_spriteName = GameDatabase.GetColumn( 1, row );
		m_itemName = GameDatabase.GetColumn( 2, row );
		m_itemSize = Int32.Parse( GameDatabase.GetColumn( 3, row ) );
		m_isTabled = GameDatabase.GetColumn( 4, row ) == "1";
		m_price = Int32.Parse( GameDatabase.GetColumn( 5, row ) );
		m_isPriceInGems = GameDatabase.GetColumn( 6, row ) == "1";
	}

	public int ItemIndex { get { return m_itemIndex; } }

	public string ItemName { get { return m_itemName; } }

	/// <summary>
	/// 1 = small area, 2 = large area (two seats).
	/// </summary>
	public int ItemSize { get { return m_itemSize; } }

	/// <summary>
	/// Stands on the area's table.
	/// </summary>
	public bool IsTabled { get { return m_isTabled; } }

	public int Price { get { return m_price; } }

	public bool IsPriceInGems { get { return m_isPriceInGems; } }

	/// <summary>
	/// How many the player owns.
	/// </summary>
	public int Count
	{
		get { return m_count; }
		internal set { m_count = value; }
	}

	public Sprite GetSprite
	{
		get { return ResourceLoader.GetResource( ( SpriteID )Enum.Parse( typeof( SpriteID ), m_spriteName ) ); }
	}

	public void AddCount( int count )
	{
		m_count += count;
	}
}
