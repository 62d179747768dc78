/*
 * Builds the game's character table from the game database's pipe-separated text rows and exposes
 * it, along with paired A and B character lists, through a static instance. _Initialize stores the
 * instance and then runs _InitializeCharacterManager. That method sizes the table and has
 * _LoadCharactersFromDB parse one Character per CharacterData row, overlay nicknames from
 * CharacterNickNamesData by the same row index, and link costumes from
 * GameDatabase.CostumeMasterList. Every column read goes through _GetStringInRow, which walks a
 * row field by field. The short lists and cafe lists start empty after loading and are returned by
 * reference through their properties.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using JsonFx.Json;

/// <summary>
/// Handles all loading for the character, rig, and costume database
/// </summary>
public class CharacterManager : Manager
{
    /// <summary>
    /// Set only in _LoadCharactersFromDB, from GameManager's database.
    /// </summary>
    GameDatabase m_database;
    /// <summary>
    /// Set by _Initialize; Instance returns null before that runs.
    /// </summary>
    private static CharacterManager m_instance = null;
    /// <summary>
    /// Holds one Character per CharacterData row, with slot i holding row i, and that Character is
    /// built with index i.
    /// </summary>
    private Character[] m_characterTable;

    /// <summary>
    /// Created empty in _InitializeCharacterManager after the table is loaded, and returned by
    /// reference, so changes callers make to these lists land here.
    /// </summary>
    private List<Character> m_characterShortListA;
    private List<Character> m_characterShortListB;

    /// <summary>
    /// Previous and current cafe lists for sides A and B are created empty alongside the short
    /// lists and exposed by reference through the matching properties.
    /// </summary>
    private List<Character> m_charactersInCafePrevA;
    private List<Character> m_charactersInCafePrevB;
    private List<Character> m_charactersInCafeCurrSideA;
    private List<Character> m_charactersInCafeCurrSideB;

    /// <summary>
    /// The character indexes the code names (rows of the character table). NONE marks an empty seat.
    /// </summary>
    public enum CharacterID
    {
        NONE = -1,
        BASKETBALL = 9,
        IVY = 23,
        PEYTON = 24
    }

    /// <summary>
    /// Each animation array holds 28 entries, and slot 9 holds the Bball animation in both,
    /// matching CharacterID.BASKETBALL. Several idle names repeat across slots.
    /// </summary>
    public readonly static string[] m_characterIdleAnimation =
    {
        "NerdIdle",
        "YoungIdle",
        "LazyIdle",
        "ArtIdle",
        "MatsuriIdle",
        "ScienceIdle",
        "GamerIdle",
        "GourmetIdle",
        "DelinquentIdle",
        "BballIdle",
        "DramaIdle",
        "GoatIdle",
        "CalligraphyIdle",
        "ButlerIdle",
        "CouncilIdle",
        "CrammerIdle",
        "IdolIdle",
        "RockerIdle",
        "CouncilIdle",
        "ChildhoodIdle",
        "ChildhoodIdle",
        "ButlerIdle",
        "LazyIdle",
        "CalligraphyIdle",
        "CalligraphyIdle",
        "LazyIdle",
        "GourmetIdle",
        "BballIdle"
    };

    /// <summary>
    /// Every name here is distinct, and two slots use ArtIdle and GoatIdle, names that also appear
    /// in the idle array.
    /// </summary>
    public readonly static string[] m_characterSpecialAnimation =
    {
        "NerdSpecial",
        "YoungSpecial",
        "LazySpecial",
        "ArtIdle",
        "MatsuriSpecial",
        "ScienceSpecial",
        "GamerSpecial",
        "GourmetSpecial",
        "DelinquentSpecial",
        "BballSpecial",
        "DramaSpecial",
        "GoatIdle",
        "CalligraphySpecial",
        "ButlerSpecial",
        "CouncilSpecial",
        "CrammerSpecial",
        "IdolSpecial",
        "RockerSpecial",
        "SenseiSpecial",
        "ChildhoodSpecial",
        "InfirmarySpecial",
        "PlayboySpecial1",
        "CupidSpecial",
        "TeaSpecial",
        "ArcherySpecial",
        "NinjaSpecial",
        "PartTimeSpecial",
        "SwimmerSpecial"
    };

    public static CharacterManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// Copies the table into a new List on every read, so adding or removing items in the returned
    /// list does not alter the table, though the Character objects are shared.
    /// </summary>
    public List<Character> CharacterList
    {
        get
        {
            return m_characterTable.ToList();
        }
    }

    public List<Character> CharacterShortListA
    {
        get
        {
            return m_characterShortListA;
        }
    }

    public List<Character> CharacterShortListB
    {
        get
        {
            return m_characterShortListB;
        }
    }

    public List<Character> PreviousCharacterListSideA
    {
        get
        {
            return m_charactersInCafePrevA;
        }
    }

    public List<Character> PreviousCharacterListSideB
    {
        get
        {
            return m_charactersInCafePrevB;
        }
    }

    public List<Character> CurrentCharacterListSideA
    {
        get
        {
            return m_charactersInCafeCurrSideA;
        }
    }

    public List<Character> CurrentCharacterListSideB
    {
        get
        {
            return m_charactersInCafeCurrSideB;
        }
    }

    /// <summary>
    ///  Called when a Manager needs to know if it has initialized, for communication purposes.
    /// </summary>
    /// <returns>Whether or not the Manager's init requires more time.</returns>
    protected override bool _HasInitialized()
    {
        // Loading runs synchronously inside _Initialize, so no further time is needed.
        return true;
    }

    /// <summary>
    /// Called when a Manager is called to initialize. Put stuff that should get initialized here, to have control over which Managers have been
    /// created when the initialization occurs. Overriden function must call base._Initialization for data to be available
    /// </summary>
    /// <param name="param"> Arguments being passed to the Manager.</param>
    protected override void _Initialize(params object[] param)
    {
        // Instance is set before loading, so it is already non-null while the table is being
        // built.
        m_instance = this;
        _InitializeCharacterManager();
    }

    private void _InitializeCharacterManager()
    {
        // Sized from CharacterData up front, and _LoadCharactersFromDB allocates again at the same
        // size when the data is present. If GetDatabase returns null, this line throws before
        // anything loads.
        m_characterTable = new Character[GameManager.Instance.GetDatabase.CharacterData.Length];

        _LoadCharactersFromDB();

        // The lists are created only after loading, so loading never touches them.
        m_charactersInCafeCurrSideA = new List<Character>();
        m_charactersInCafeCurrSideB = new List<Character>();
        m_charactersInCafePrevA = new List<Character>();
        m_charactersInCafePrevB = new List<Character>();

        m_characterShortListA = new List<Character>();
        m_characterShortListB = new List<Character>();
    }

    /// <summary>
    /// Returns null for an index outside 0 to Length-1 or before the table exists, and otherwise
    /// returns the Character in that slot; for example, 9 gives the BASKETBALL row.
    /// </summary>
    public Character GetCharacterFromIndex(int i)
    {
        if(m_characterTable == null || i<0 || i >= m_characterTable.Length)
        {
            return null;
        }

        // Reads through CharacterList, which builds a fresh copy of the whole table on each call.
        return CharacterList[i];
    }

    /// <summary>
    /// Runs three passes in a fixed order: build characters from CharacterData, then set nicknames,
    /// then attach costumes. The later passes index m_characterTable directly, so they rely on the
    /// first pass having filled every slot they reach.
    /// </summary>
    private void _LoadCharactersFromDB()
    {
        string[] _characterDataArray = null;
        m_database = GameManager.Instance.GetDatabase;

        if (m_database != null)
        {
            _characterDataArray = m_database.CharacterData;
        }

        if (_characterDataArray != null)
        {
            m_characterTable = new Character[GameManager.Instance.GetDatabase.CharacterData.Length];
            if (m_characterTable != null)
            {
                // Columns 1 to 12 of each row hold, in order: prefab ID, name, portrait path, name
                // tag path, head gear digits, dome position X and Y, direction X and Y, separation
                // distance, rarity and rare nomination.
                for (int i = 0; i < _characterDataArray.Length; ++i)
                {
                    //Parse and store all demo table data
                    string _prefabIDCharacter = _GetStringInRow(1, _characterDataArray[i]);
                     string _name = _GetStringInRow(2, _characterDataArray[i]);
                     string _prefabPortraitPath = _GetStringInRow(3, _characterDataArray[i]);
                     string _prefabIDNameTagPath = _GetStringInRow(4, _characterDataArray[i]);

                     string _prefabIDHeadGear = _GetStringInRow(5, _characterDataArray[i]);
                     // The first character of column 5 is the head gear count. An empty field
                     // makes this index throw, and a non-digit makes Int32.Parse throw.
                     int _prefabIDHeadGearCount = Int32.Parse(_prefabIDHeadGear[0].ToString());
                     List<int> _newHeadGearList = new List<int>();
                    
                     // Every later character is read as its own one-digit ID, so "3120" yields [1,
                     // 2, 0]. Characters that are not digits are skipped. Since a single digit can
                     // never parse to -1, the headGearId check never rejects anything.
                     for(int headGearIndex = 1; headGearIndex < _prefabIDHeadGear.Length; headGearIndex++)
                     {
                         int headGearId = -1;
                         if(Int32.TryParse(_prefabIDHeadGear[headGearIndex].ToString(), out headGearId) && headGearId != -1)
                         {
                             _newHeadGearList.Add(headGearId);
                         }
                     }

                     // Columns 6 to 11 must be plain integers. Int32.Parse throws FormatException
                     // on anything else, such as an empty field, which ends this method partway
                     // through.
                     int _DomePosX = Int32.Parse(_GetStringInRow(6, _characterDataArray[i]));
                     int _DomePosY = Int32.Parse(_GetStringInRow(7, _characterDataArray[i]));
                     int _DomeDirX = Int32.Parse(_GetStringInRow(8, _characterDataArray[i]));
                     int _DomeDirY = Int32.Parse(_GetStringInRow(9, _characterDataArray[i]));
                     int _DomeSeparationDist = Int32.Parse(_GetStringInRow(10, _characterDataArray[i]));
                     // The rarity number is cast to Character.Rarity without a range check, so any
                     // integer is accepted.
                     Character.Rarity _DomeRarity = (Character.Rarity)Int32.Parse(_GetStringInRow(11, _characterDataArray[i]));
                     string _DomeRareNomination =_GetStringInRow(12, _characterDataArray[i]);
                     

                     // Passing i as the character's index ties each Character to its row position.
                     m_characterTable[i] = new Character(i, _prefabIDCharacter, _name, _prefabPortraitPath, _prefabIDNameTagPath, _prefabIDHeadGearCount, _newHeadGearList, _DomePosX, _DomePosY,
                                                         _DomeDirX, _DomeDirY, _DomeSeparationDist, _DomeRarity, _DomeRareNomination);
                }
            }
        }

        string[] _characterNickNamesDataArray = null;
        if(m_database != null)
        {
            _characterNickNamesDataArray = m_database.CharacterNickNamesData;
        }

        if (_characterNickNamesDataArray != null)
        {
            // Nickname row i is applied to character i, so both tables must list characters in the
            // same order. A nickname table longer than the character table throws
            // IndexOutOfRangeException.
            for (int i = 0; i < _characterNickNamesDataArray.Length; ++i)
            {
                //Parse and store all demo table data
                string _name = _GetStringInRow(2, _characterNickNamesDataArray[i]);
                string _name2 = _GetStringInRow(3, _characterNickNamesDataArray[i]);
                string _name3 = _GetStringInRow(4, _characterNickNamesDataArray[i]);
                string _name4 = _GetStringInRow(5, _characterNickNamesDataArray[i]);

                // Columns 2 to 5 give the four names, and column 1 is not read here.
                m_characterTable[i].CharacterNames = new string[] {_name, _name2, _name3, _name4};
            }
        }

        // Iterate through costume table and link the data
        for (int i = 0; i < GameDatabase.CostumeMasterList.Length; ++i)
        {
            // Each costume entry names its owner through CharacterIndex.
            int characterIndex = GameDatabase.CostumeMasterList[i].CharacterIndex;

            // Safe Guard
            if(characterIndex >= m_characterTable.Length)
            {
                // Indexes at or past the end of the table are skipped rather than thrown on.
                continue;
            }

            Character currCharacter = m_characterTable[GameDatabase.CostumeMasterList[i].CharacterIndex];

            // HEAD entries add their whole HeadGearAssetIDArray as one list item, BODY entries add
            // one prefab ID, and any other type is ignored.
            if (GameDatabase.CostumeMasterList[i].CostumeType == CharacterCostume.Types.HEAD)
            {
                currCharacter.CharacterHeadGearList.Add(GameDatabase.CostumeMasterList[i].HeadGearAssetIDArray);
            }
            else if (GameDatabase.CostumeMasterList[i].CostumeType == CharacterCostume.Types.BODY)
            {
                currCharacter.CharacterOutfitList.Add(GameDatabase.CostumeMasterList[i].BodyPrefabID);
            }
        }
    }

    /// <summary>
    /// Returns the colNum-th field (1-based) of a '|'-separated row. For colNum 3 and row
    /// 7|Ann|"a|b"|x, two cuts leave "a|b"|x, and the quote branch returns a|b.
    /// </summary>
    private string _GetStringInRow(int colNum, string row)
    {
        for (int i = 1; i < colNum; ++i)
        {
            // If no '|' remains, IndexOf gives -1 and the cut keeps the whole row, so asking past
            // the last column returns the last field again.
            row = row.Substring(row.IndexOf('|') + 1);
        }

        // A quoted field is returned up to its closing '"', so a '|' inside quotes survives.
        if (row.Length > 0 && row[0] == '"') // It's a string
        {
            row = row.Substring(1);
            // A quote with no closing '"' makes IndexOf return -1, and Substring then throws
            // ArgumentOutOfRangeException.
            row = row.Substring(0, row.IndexOf('"'));

            return row;
        }

        // An unquoted field ends at the next '|', or at the end of the row for the last column.
        if (row.IndexOf('|') >= 0)
        {
            row = row.Substring(0, row.IndexOf('|'));
        }

        return row;
    }

    /// <summary>
    /// Uses the same field walk as _GetStringInRow but with ',' as the separator; for example,
    /// column 2 of a,"b",c gives b.
    /// </summary>
    private string _GetStringInCommaRow(int colNum, string row)
    {
        for (int i = 1; i < colNum; ++i)
        {
            row = row.Substring(row.IndexOf(',') + 1);
        }

        if (row.Length > 0 && row[0] == '"') // It's a string
        {
            row = row.Substring(1);
            row = row.Substring(0, row.IndexOf('"'));

            return row;
        }

        if (row.IndexOf(',') >= 0)
        {
            row = row.Substring(0, row.IndexOf(','));
        }

        return row;
    }
}
