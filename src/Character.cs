using System;
using System.Collections.Generic;
using SVGImporter;

/// <summary>
/// A senpai: his data from the GameDatabase rows (built by CharacterManager) and what the player
/// has reached with him (visits, interest, CGs, note, costume), which is saved.
/// </summary>
public class Character
{
	/// Column 11 of the character row (0 in every row).
	public enum Rarity
	{
	}

	/// <summary>
	/// Saved state of a character.
	/// </summary>
	internal class State
	{
		public int VisitCount;
		public int InterestLevel;
		public bool IsCGNew;
		public bool IsCGNew2;
		public bool IsNoteNew;
		public bool[] CGUnlocked = new bool[2];
		public bool IsSecondCGUnlocked;
	}

	private int m_id;
	private string m_prefabIDCharacter;
	private string m_name;
	private int m_headGearCount;

	private string[] m_characterNames;
	private List<SVGAssetID[]> m_characterHeadGearList = new List<SVGAssetID[]>();
	private List<PrefabID> m_characterOutfitList = new List<PrefabID>();
	private State m_state = new State();

	public Character( int id, string prefabIDCharacter, string name, string portraitPath, string nameTagPath,
		int headGearCount, List<int> headGearIds, int domePosX, int domePosY, int domeDirX, int domeDirY,
		int domeSeparationDist, Rarity rarity, string rareNomination )
	{
		m_id = id;
		m_prefabIDCharacter = prefabIDCharacter;
		m_name = name;
		m_headGearCount = headGearCount;
	}

	/// <summary>
	/// Position in the character table (CharacterManager.CharacterID).
	/// </summary>
	public int CharacterIndex { get { return m_id; } }

	public string CharacterName { get { return m_name; } }

	/// <summary>
	/// The four nicknames.
	/// </summary>
	public string[] CharacterNames
	{
		get { return m_characterNames; }
		set { m_characterNames = value; }
	}

	/// <summary>
	/// Per head gear: { face, special face }.
	/// </summary>
	public List<SVGAssetID[]> CharacterHeadGearList { get { return m_characterHeadGearList; } }

	public List<PrefabID> CharacterOutfitList { get { return m_characterOutfitList; } }

	/// <summary>
	/// Number of head gears (column 5 of the character row).
	/// </summary>
	public int GetAvailableHeadgear { get { return m_headGearCount; } }

	/// <summary>
	/// 0 = normal face, 1 = special face.
	/// </summary>
	public int CurrentSpecial { get { return 0; } }

	/// <summary>
	/// The BODY costume worn: nothing changes outfits, so it is the character's own (outfit 0).
	/// </summary>
	public CharacterCostume CurrentBody
	{
		get
		{
			foreach( CharacterCostume costume in GameDatabase.CostumeMasterList )
			{
				if( costume.CharacterIndex == m_id && costume.CostumeType == CharacterCostume.Types.BODY )
				{
					return costume;
				}
			}
			return null;
		}
	}

	public int FavoriteItemIndex { get { return GameDatabase.FAVORITE_ITEMS[m_id]; } }

	public int VisitCount
	{
		get { return m_state.VisitCount; }
		internal set { m_state.VisitCount = value; }
	}

	/// <summary>
	/// 0-4 (shown to the player as 1-5).
	/// </summary>
	public int InterestLevel
	{
		get { return m_state.InterestLevel; }
		internal set { m_state.InterestLevel = value; }
	}

	/// <summary>
	/// CG 1 unlocked and not shown yet.
	/// </summary>
	public bool IsCGNew
	{
		get { return m_state.IsCGNew; }
		set { m_state.IsCGNew = value; }
	}

	/// <summary>
	/// CG 2 or the second-visit CG unlocked and not shown yet.
	/// </summary>
	public bool IsCGNew2
	{
		get { return m_state.IsCGNew2; }
		set { m_state.IsCGNew2 = value; }
	}

	/// <summary>
	/// Note unlocked and not shown yet.
	/// </summary>
	public bool IsNoteNew
	{
		get { return m_state.IsNoteNew; }
		set { m_state.IsNoteNew = value; }
	}

	/// <summary>
	/// Number of CGs (1 or 2; 0 for the beach characters).
	/// </summary>
	public int CGNum { get { return GameDatabase.CG_SPRITES[m_id].Length; } }

	public bool IsCGUnlocked( int cgIndex )
	{
		return cgIndex >= 0 && cgIndex < m_state.CGUnlocked.Length && m_state.CGUnlocked[cgIndex];
	}

	/// <summary>
	/// The second-visit CG (only index 0 exists).
	/// </summary>
	public bool IsSecondCGUnlocked( int cgIndex )
	{
		return cgIndex == 0 && m_state.IsSecondCGUnlocked;
	}

	/// <summary>
	/// Days until the next birthday, 0 on the day. No text gives the dates, so every birthday is
	/// the first day of the year.
	/// </summary>
	public int DaysBeforeBday
	{
		get
		{
			DateTime today = DateTime.Today;
			return today.DayOfYear == 1 ? 0 : ( int )( new DateTime( today.Year + 1, 1, 1 ) - today ).TotalDays;
		}
	}

	/// <summary>
	/// The prefab of the outfit worn, the one named in the character row.
	/// </summary>
	public PrefabID GetCharacterPrefabID()
	{
		return ( PrefabID )Enum.Parse( typeof( PrefabID ), m_prefabIDCharacter );
	}

	/// <summary>
	/// The face with the head gear worn (head gear 0, the plain face).
	/// </summary>
	public SVGAsset GetCharacterFaceSVG()
	{
		if( m_characterHeadGearList.Count == 0 )
		{
			return null;
		}
		return ResourceLoader.GetResource( m_characterHeadGearList[0][CurrentSpecial] );
	}

	internal void UnlockCG( int cgIndex )
	{
		m_state.CGUnlocked[cgIndex] = true;
	}

	internal void UnlockSecondCG()
	{
		m_state.IsSecondCGUnlocked = true;
	}

	internal State GetState()
	{
		return m_state;
	}

	internal void SetState( State state )
	{
		m_state = state;
	}
}

// InteractionsScene imports this namespace; the character types themselves are global.
namespace PRIRORA.Character
{
}
