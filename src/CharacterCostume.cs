/// <summary>
/// One head gear or outfit of a character (a row of GameDatabase.CostumeMasterList).
/// </summary>
public class CharacterCostume
{
	public enum Types
	{
		HEAD,
		BODY
	}

	/// <summary>
	/// Body shapes that have their own sitting and kneeling clips.
	/// </summary>
	public enum OutfitType
	{
		Normal,
		ShortTorso,
		Apron,
		Cape
	}

	private int m_characterIndex;
	private Types m_costumeType;
	private SVGAssetID[] m_headGearAssetIDArray;
	private PrefabID m_bodyPrefabID;
	private OutfitType m_outfitType;

	public CharacterCostume( int characterIndex, Types costumeType, SVGAssetID[] headGearAssetIDArray,
		PrefabID bodyPrefabID, OutfitType outfitType )
	{
		m_characterIndex = characterIndex;
		m_costumeType = costumeType;
		m_headGearAssetIDArray = headGearAssetIDArray;
		m_bodyPrefabID = bodyPrefabID;
		m_outfitType = outfitType;
	}

	public int CharacterIndex { get { return m_characterIndex; } }

	public Types CostumeType { get { return m_costumeType; } }

	/// <summary>
	/// HEAD: { face, special face } with this head gear.
	/// </summary>
	public SVGAssetID[] HeadGearAssetIDArray { get { return m_headGearAssetIDArray; } }

	/// <summary>
	/// BODY: the outfit prefab.
	/// </summary>
	public PrefabID BodyPrefabID { get { return m_bodyPrefabID; } }

	/// <summary>
	/// Place among the character's costumes of the same type (outfit 0 is the character's own prefab).
	/// </summary>
	public int CostumeCharacterIndex { get; internal set; }

	public OutfitType GetOutfitType { get { return m_outfitType; } }
}

/// <summary>
/// Head gear slots of CharacterCostume HEAD rows that GameScene picks by theme.
/// </summary>
public static class CharacterHeadGear
{
	public enum HeadID
	{
		/// Bunny ears of the two beach characters (they have no other head gear before them).
		WORKER = 2,
		/// Bunny ears (the Easter theme).
		EYE = 3
	}
}
