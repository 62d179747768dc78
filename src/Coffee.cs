using UnityEngine;
using System;

/// <summary>
/// A coffee (a row of GameDatabase.CoffeeData): the bags the player owns and what is left of it in
/// each of the two machines. Coffee 0, the Basic Beans, is free and unlimited.
/// </summary>
public class Coffee
{
	private int m_coffeeIndex;
	private string m_spriteName;
	private string m_coffeeName;
	private int m_price;
	private bool m_isPriceInGems;
	private int m_fullVolume;
	private int m_salePrice;
	private int m_count;
	private float[] m_volume = new float[2];

	public Coffee( int coffeeIndex, string row )
	{
		m_coffeeIndex = coffeeIndex;
		m_spriteName = GameDatabase.GetColumn( 1, row );
		m_coffeeName = GameDatabase.GetColumn( 2, row );
		m_price = Int32.Parse( GameDatabase.GetColumn( 3, row ) );
		m_isPriceInGems = GameDatabase.GetColumn( 4, row ) == "1";
		m_fullVolume = Int32.Parse( GameDatabase.GetColumn( 5, row ) );
		m_salePrice = Int32.Parse( GameDatabase.GetColumn( 6, row ) );
	}

	public int CoffeeIndex { get { return m_coffeeIndex; } }

	public string CoffeeName { get { return m_coffeeName; } }

	/// <summary>
	/// Bags owned (not counted for coffee 0).
	/// </summary>
	public int Count
	{
		get { return m_count; }
		internal set { m_count = value; }
	}

	public int Price { get { return m_price; } }

	public bool IsPriceInGems { get { return m_isPriceInGems; } }

	/// <summary>
	/// Cups in a full machine.
	/// </summary>
	public int FullVolume { get { return m_fullVolume; } }

	/// <summary>
	/// Coins a visitor pays for a cup.
	/// </summary>
	public int SalePrice { get { return m_salePrice; } }

	public Sprite GetSprite
	{
		get { return ResourceLoader.GetResource( ( SpriteID )Enum.Parse( typeof( SpriteID ), m_spriteName ) ); }
	}

	public void AddCount( int count )
	{
		m_count += count;
	}

	/// <summary>
	/// Uses one bag; coffee 0 is unlimited.
	/// </summary>
	public void SubCount()
	{
		if( m_coffeeIndex != 0 && m_count > 0 )
		{
			--m_count;
		}
	}

	/// <summary>
	/// Cups left in that machine.
	/// </summary>
	public float GetVolume( int machineIndex )
	{
		return m_volume[machineIndex];
	}

	internal void SetVolume( int machineIndex, float volume )
	{
		m_volume[machineIndex] = volume;
	}
}
