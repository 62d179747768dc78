/*
 * Maps character asset IDs to resource path strings and keeps per-instance caches for loaded
 * assets. The ResourceManager base class can reach these only through the overridden getters,
 * because the fields are private. There are five static readonly path tables, for prefabs,
 * sprites, spritesheets, materials and SVG assets. The prefab, sprite and SVG tables are filled
 * here; the spritesheet and material tables are empty. The constructor sets the inherited ID
 * bounds to each enum's CHAR_START and CHAR_END markers and creates the prefab, sprite,
 * spritesheet and SVG caches. _Destroy empties and drops the prefab, sprite and spritesheet
 * caches.
 */
using System.Collections.Generic;
using SVGImporter;
using UnityEngine;

namespace PRIRORA.Resource
{
    /// <summary>
    /// The class has no loading code of its own. Apart from the constructor and _Destroy, each
    /// member returns a path table, a cache or the pack identity. A change in what this pack offers
    /// is therefore made by editing a table, not a method.
    /// </summary>
    public class CharacterResourceManager : ResourceManager
    {
        /// <summary>
        /// This per-instance prefab cache is keyed by PrefabID, the key type of
        /// s_prefabPathDictionary. It starts empty, GetPrefabDictionary is the only member that
        /// hands it out, and _Destroy sets it to null.
        /// </summary>
        private Dictionary<PrefabID, GameObject> m_prefabDictionary;
        /// <summary>
        /// This per-instance cache holds Sprite objects keyed by SpriteID. s_spritePathDictionary
        /// gives its paths, which all point into the CG Export folder. The constructor creates it
        /// empty and _Destroy clears it and sets it to null.
        /// </summary>
        private Dictionary<SpriteID, Sprite> m_spriteDictionary;
        /// <summary>
        /// Each SpritesheetID maps to a whole Sprite array in this cache, not a single Sprite.
        /// s_spritesheetPathDictionary has no entries, so this pack lists no spritesheet paths.
        /// </summary>
        private Dictionary<SpritesheetID, Sprite[]> m_spritesheetDictionary;
        /// <summary>
        /// GetMaterialDictionary returns this field as it stands. The matching path table,
        /// s_materialPathDictionary, lists no materials for this pack.
        /// </summary>
        private Dictionary<MaterialID, Material> m_materialDictionary;
        /// <summary>
        /// This per-instance cache holds SVGImporter assets keyed by SVGAssetID. By its path table
        /// these are character heads, head gear variants and collection notes. The constructor
        /// creates it empty, and GetSVGAssetDictionary is the only member that returns it.
        /// </summary>
        private Dictionary<SVGAssetID, SVGAsset> m_svgAssetDictionary;

        /// <summary>
        /// Static field initializers have run by the time the constructor body runs. The path
        /// tables are therefore complete before any getter of the new instance can be called.
        /// </summary>
        public CharacterResourceManager()
        {
            // Each pair of inherited start and end fields takes the CHAR_START and CHAR_END
            // markers of its own ID enum. Prefabs come first here, then sprites, then SVG assets.
            this.m_startPrefabID = PrefabID.CHAR_START;
            this.m_endPrefabID = PrefabID.CHAR_END;
            // The sprite bounds follow the same pattern with SpriteID's CHAR_START and CHAR_END
            // markers. The sprite table's keys, from Nerd_Senpai_CG to Art_CG2Visit, are SpriteID
            // members of the same enum.
            this.m_startSpriteID = SpriteID.CHAR_START;
            this.m_endSpriteID = SpriteID.CHAR_END;
            // Only the prefab, sprite and SVG bounds are set in this constructor. These are the
            // three ID kinds whose path tables have entries here; the spritesheet and material
            // tables are empty.
            this.m_startSVGAssetID = SVGAssetID.CHAR_START;
            this.m_endSVGAssetID = SVGAssetID.CHAR_END;

            // The caches are created per instance, unlike the static path tables. Two
            // CharacterResourceManager objects share one set of paths but keep separate sets of
            // loaded assets.
            this.m_prefabDictionary = new Dictionary<PrefabID, GameObject>();
            // The sprite cache starts empty, and so do the others created here. Loaded Sprites are
            // added to it by whatever code uses GetSpriteDictionary.
            this.m_spriteDictionary = new Dictionary<SpriteID, Sprite>();
            // The spritesheet cache is created even though its path table is empty.
            // GetSpritesheetDictionary therefore returns an empty dictionary, not null, until
            // _Destroy runs.
            this.m_spritesheetDictionary = new Dictionary<SpritesheetID, Sprite[]>();
            // This is the last cache the constructor creates. GetSVGAssetDictionary returns this
            // object for the lifetime of the instance, because _Destroy leaves this field as it
            // is.
            this.m_svgAssetDictionary = new Dictionary<SVGAssetID, SVGAsset>();
        }

        /// <summary>
        /// Prefab paths for every character costume, the beach outfits and three props all sit
        /// under Prefabs/Characters and carry no file extension. For example, a lookup of
        /// PrefabID.Nerd_Senpai_Casual1 yields "Prefabs/Characters/Character_Nerd_Casual". The
        /// collection initializer calls Add for each pair, so a repeated key throws
        /// ArgumentException while the static fields initialize. The class then fails to load with
        /// TypeInitializationException, and every later use of it throws. A repeated path value is
        /// allowed. readonly fixes only the field's reference; the dictionary's contents can still
        /// change through GetPrefabPathDictionary.
        /// </summary>
        private static readonly Dictionary<PrefabID, string> s_prefabPathDictionary = new Dictionary<PrefabID, string>()
        {
            {PrefabID.Nerd_Senpai, "Prefabs/Characters/Character_Nerd"},
            {PrefabID.Nerd_Senpai_Casual1, "Prefabs/Characters/Character_Nerd_Casual"},
            {PrefabID.Nerd_Senpai_Hanami, "Prefabs/Characters/Character_Nerd_Hanami"},
            {PrefabID.Young_Senpai, "Prefabs/Characters/Character_Young"},
            {PrefabID.Young_Senpai_Casual1, "Prefabs/Characters/Character_Young_Casual"},
            {PrefabID.Young_Senpai_Hanami, "Prefabs/Characters/Character_Young_Hanami"},
            {PrefabID.Lazy_Senpai, "Prefabs/Characters/Character_Lazy"},
            {PrefabID.Lazy_Senpai_Casual1, "Prefabs/Characters/Character_Lazy_Casual"},
            {PrefabID.Lazy_Senpai_LongCoat, "Prefabs/Characters/Character_Lazy_LongCoat"},
            {PrefabID.Art_Club_Senpai, "Prefabs/Characters/Character_Art"},
            {PrefabID.Art_Club_Senpai_Uniform, "Prefabs/Characters/Character_Art_Uniform"},
            {PrefabID.Art_Club_Senpai_Casual1, "Prefabs/Characters/Character_Art_Casual"},
            {PrefabID.Matsuri_Senpai, "Prefabs/Characters/Character_Matsuri"},
            {PrefabID.Matsuri_Senpai_Uniform, "Prefabs/Characters/Character_Matsuri_Uniform"},
            {PrefabID.Matsuri_Senpai_Casual1, "Prefabs/Characters/Character_Matsuri_Casual"},
            {PrefabID.Science_Lab_Senpai, "Prefabs/Characters/Character_Science"},
            {PrefabID.Science_Lab_Senpai_Uniform, "Prefabs/Characters/Character_Science_Uniform"},
            {PrefabID.Science_Lab_Senpai_Casual1, "Prefabs/Characters/Character_Science_Casual"},
            {PrefabID.Gamer_Senpai, "Prefabs/Characters/Character_Gamer"},
            {PrefabID.Gamer_Senpai_Casual1, "Prefabs/Characters/Character_Gamer_Casual"},
            {PrefabID.Gamer_Senpai_Hanami, "Prefabs/Characters/Character_Gamer_Hanami"},
            {PrefabID.Gourmet_Club_Senpai, "Prefabs/Characters/Character_Gourmet"},
            {PrefabID.Gourmet_Club_Senpai_Apron2, "Prefabs/Characters/Character_Gourmet_Apron"},
            {PrefabID.Gourmet_Club_Senpai_Chef, "Prefabs/Characters/Character_Gourmet_Chef"},
            {PrefabID.Delinquent_Senpai, "Prefabs/Characters/Character_Delinquent"},
            {PrefabID.Delinquent_Senpai_Uniform, "Prefabs/Characters/Character_Delinquent_Uniform"},
            {PrefabID.Delinquent_Senpai_Suit, "Prefabs/Characters/Character_Delinquent_Suit"},
            {PrefabID.Basketball_Captain_Senpai, "Prefabs/Characters/Character_Basketball"},
            {PrefabID.Basketball_Captain_Senpai_Uniform, "Prefabs/Characters/Character_Basketball_Uniform"},
            {PrefabID.Basketball_Captain_Senpai_Casual1, "Prefabs/Characters/Character_Basketball_Casual"},
            {PrefabID.Drama_Club_Senpai, "Prefabs/Characters/Character_Drama"},
            {PrefabID.Drama_Club_Senpai_Uniform, "Prefabs/Characters/Character_Drama_Uniform"},
            {PrefabID.Drama_Club_Senpai_Casual1, "Prefabs/Characters/Character_Drama_Casual"},
            {PrefabID.Goat_Senpai, "Prefabs/Characters/Character_Goat"},
            {PrefabID.Goat_Senpai_GoatBody, "Prefabs/Characters/Character_Goat_Goat"},
            {PrefabID.Goat_Senpai_Casual1, "Prefabs/Characters/Character_Goat_Hanami"},
            {PrefabID.Calligraphy_Club_Senpai, "Prefabs/Characters/Character_Calligraphy"},
            {PrefabID.Calligraphy_Club_Senpai_Uniform, "Prefabs/Characters/Character_Calligraphy_Uniform"},
            {PrefabID.Calligraphy_Club_Senpai_Casual1, "Prefabs/Characters/Character_Calligraphy_Casual"},
            {PrefabID.Butler_Senpai, "Prefabs/Characters/Character_Butler"},
            {PrefabID.Butler_Senpai_Uniform, "Prefabs/Characters/Character_Butler_Uniform"},
            {PrefabID.Butler_Senpai_Casual1, "Prefabs/Characters/Character_Butler_Casual"},
            {PrefabID.Student_Council_President_Senpai, "Prefabs/Characters/Character_Council"},
            {PrefabID.Student_Council_President_Senpai_Casual1, "Prefabs/Characters/Character_Council_Casual"},
            {PrefabID.Student_Council_President_Senpai_Fencing, "Prefabs/Characters/Character_Council_Fencing"},
            {PrefabID.Crammer_Senpai, "Prefabs/Characters/Character_Crammer"},
            {PrefabID.Crammer_Senpai_Suit, "Prefabs/Characters/Character_Crammer_Suit"},
            {PrefabID.Crammer_Senpai_Sweater, "Prefabs/Characters/Character_Crammer_Hanami"},
            {PrefabID.Idol_Senpai, "Prefabs/Characters/Character_Idol"},
            {PrefabID.Idol_Senpai_Uniform, "Prefabs/Characters/Character_Idol_Uniform"},
            {PrefabID.Idol_Senpai_Casual1, "Prefabs/Characters/Character_Idol_Hanami"},
            {PrefabID.Rocker_Senpai, "Prefabs/Characters/Character_Rocker"},
            {PrefabID.Rocker_Senpai_Casual1, "Prefabs/Characters/Character_Rocker_Casual"},
            {PrefabID.Rocker_Senpai_Uniform, "Prefabs/Characters/Character_Rocker_Uniform"},
            {PrefabID.Sensei_Senpai, "Prefabs/Characters/Character_Sensei"},
            {PrefabID.Sensei_Senpai_Barista, "Prefabs/Characters/Character_Sensei_Barista"},
            {PrefabID.Sensei_Senpai_Casual1, "Prefabs/Characters/Character_Sensei_Casual"},
            {PrefabID.Childhood_Friend_Senpai, "Prefabs/Characters/Character_Childhood"},
            {PrefabID.Childhood_Friend_Senpai_Casual1, "Prefabs/Characters/Character_Childhood_Casual"},
            {PrefabID.Childhood_Friend_Senpai_Hanami, "Prefabs/Characters/Character_Childhood_Hanami"},
            {PrefabID.Infirmary_Sensei, "Prefabs/Characters/Character_Infirmary"},
            {PrefabID.Infirmary_Sensei_Casual1, "Prefabs/Characters/Character_Infirmary_Casual"},
            {PrefabID.Infirmary_Sensei_Doctor, "Prefabs/Characters/Character_Infirmary_Doctor"},
            {PrefabID.Playboy_Senpai, "Prefabs/Characters/Character_Playboy"},
            {PrefabID.Playboy_Senpai_Casual1, "Prefabs/Characters/Character_Playboy_Casual"},
            {PrefabID.Playboy_Senpai_Suit, "Prefabs/Characters/Character_Playboy_Suit"},
            {PrefabID.Cupid_Senpai, "Prefabs/Characters/Character_Cupid"},
            {PrefabID.Cupid_Senpai_Casual1, "Prefabs/Characters/Character_Cupid_Casual"},
            {PrefabID.Cupid_Senpai_Suit, "Prefabs/Characters/Character_Cupid_Suit"},
            {PrefabID.Young_Senpai_Bunny, "Prefabs/Characters/Character_Young_Bunny"},
            {PrefabID.Delinquent_Senpai_Chick, "Prefabs/Characters/Character_Delinquent_Chx"},
            {PrefabID.Tea_Senpai, "Prefabs/Characters/Character_Tea"},
            {PrefabID.Archery_Senpai, "Prefabs/Characters/Character_Archery"},
            {PrefabID.Ninja_Senpai, "Prefabs/Characters/Character_Ninja"},
            {PrefabID.Tea_Senpai_Casual, "Prefabs/Characters/Character_Tea_Casual"},
            {PrefabID.Tea_Senpai_Uniform, "Prefabs/Characters/Character_Tea_Uniform"},
            {PrefabID.Archery_Senpai_Casual, "Prefabs/Characters/Character_Archery_Casual"},
            {PrefabID.Archery_Senpai_Uniform, "Prefabs/Characters/Character_Archery_Uniform"},
            {PrefabID.Ninja_Senpai_Casual, "Prefabs/Characters/Character_Ninja_Casual"},
            {PrefabID.Ninja_Senpai_Uniform, "Prefabs/Characters/Character_Ninja_Uniform"},
            //Beach Outfits
            {PrefabID.Nerd_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_Nerd_Beach1"},
            {PrefabID.Nerd_Senpai_BeachOutfit_2, "Prefabs/Characters/Character_Nerd_Beach2"},
            {PrefabID.Young_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_Young_Beach1"},
            {PrefabID.Young_Senpai_BeachOutfit_2, "Prefabs/Characters/Character_Young_Beach2"},
            {PrefabID.Lazy_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_Lazy_Beach1"},
            {PrefabID.Lazy_Senpai_BeachOutfit_2, "Prefabs/Characters/Character_Lazy_Beach2"},
            {PrefabID.Art_Club_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_Art_Beach1"},
            {PrefabID.Art_Club_Senpai_BeachOutfit_2, "Prefabs/Characters/Character_Art_Beach2"},
            {PrefabID.Matsuri_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_Matsuri_Beach1"},
            {PrefabID.Matsuri_Senpai_BeachOutfit_2, "Prefabs/Characters/Character_Matsuri_Beach2"},
            {PrefabID.Science_Lab_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_Science_Beach1"},
            {PrefabID.Science_Lab_Senpai_BeachOutfit_2, "Prefabs/Characters/Character_Science_Beach2"},
            {PrefabID.Gamer_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_Gamer_Beach2"},
            {PrefabID.Gamer_Senpai_BeachOutfit_2, "Prefabs/Characters/Character_Gamer_Beach1"},
            {PrefabID.Gourmet_Club_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_Gourmet_Beach1"},
            {PrefabID.Gourmet_Club_Senpai_BeachOutfit_2, "Prefabs/Characters/Character_Gourmet_Beach2"},
            {PrefabID.Delinquent_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_Delinquent_Beach1"},
            {PrefabID.Delinquent_Senpai_BeachOutfit_2, "Prefabs/Characters/Character_Delinquent_Beach2"},
            {PrefabID.Basketball_Captain_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_Basketball_Beach2"},
            {PrefabID.Basketball_Captain_Senpai_BeachOutfit_2, "Prefabs/Characters/Character_Basketball_Beach1"},
            {PrefabID.Drama_Club_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_Drama_Beach1"},
            {PrefabID.Drama_Club_Senpai_BeachOutfit_2, "Prefabs/Characters/Character_Drama_Beach2"},
            {PrefabID.Goat_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_Goat_Beach1"},
            {PrefabID.Goat_Senpai_BeachOutfit_2, "Prefabs/Characters/Character_Goat_Beach2"},
            {PrefabID.Calligraphy_Club_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_Calligraphy_Beach1"},
            {PrefabID.Calligraphy_Club_Senpai_BeachOutfit_2, "Prefabs/Characters/Character_Calligraphy_Beach2"},
            {PrefabID.Butler_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_Butler_Beach1"},
            {PrefabID.Butler_Senpai_BeachOutfit_2, "Prefabs/Characters/Character_Butler_Beach2"},
            {
                PrefabID.Student_Council_President_Senpai_BeachOutfit_1,
                "Prefabs/Characters/Character_Council_Beach1"
            },
            {
                PrefabID.Student_Council_President_Senpai_BeachOutfit_2,
                "Prefabs/Characters/Character_Council_Beach2"
            },
            {PrefabID.Crammer_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_Crammer_Beach1"},
            {PrefabID.Crammer_Senpai_BeachOutfit_2, "Prefabs/Characters/Character_Crammer_Beach2"},
            {PrefabID.Idol_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_Idol_Beach1"},
            {PrefabID.Idol_Senpai_BeachOutfit_2, "Prefabs/Characters/Character_Idol_Beach2"},
            {PrefabID.Rocker_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_Rocker_Beach2"},
            {PrefabID.Rocker_Senpai_BeachOutfit_2, "Prefabs/Characters/Character_Rocker_Beach1"},
            {PrefabID.Sensei_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_Sensei_Beach1"},
            {PrefabID.Sensei_Senpai_BeachOutfit_2, "Prefabs/Characters/Character_Sensei_Beach2"},
            {PrefabID.Childhood_Friend_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_Childhood_Beach1"},
            {PrefabID.Childhood_Friend_Senpai_BeachOutfit_2, "Prefabs/Characters/Character_Childhood_Beach2"},
            {PrefabID.Infirmary_Sensei_BeachOutfit_1, "Prefabs/Characters/Character_Infirmary_Beach1"},
            {PrefabID.Infirmary_Sensei_BeachOutfit_2, "Prefabs/Characters/Character_Infirmary_Beach2"},
            {PrefabID.Playboy_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_Playboy_Beach1"},
            {PrefabID.Playboy_Senpai_BeachOutfit_2, "Prefabs/Characters/Character_Playboy_Beach2"},
            {PrefabID.Cupid_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_Cupid_Beach1"},
            {PrefabID.Cupid_Senpai_BeachOutfit_2, "Prefabs/Characters/Character_Cupid_Beach2"},
            {PrefabID.TeaCeremony_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_Tea_Beach1"},
            {PrefabID.TeaCeremony_Senpai_BeachOutfit_2, "Prefabs/Characters/Character_Tea_Beach2"},
            {PrefabID.Archery_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_Archery_Beach1"},
            {PrefabID.Archery_Senpai_BeachOutfit_2, "Prefabs/Characters/Character_Archery_Beach2"},
            {PrefabID.Ninja_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_Ninja_Beach1"},
            {PrefabID.Ninja_Senpai_BeachOutfit_2, "Prefabs/Characters/Character_Ninja_Beach2"},
            {PrefabID.PartTime_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_PartTime_Beach1"},
            {PrefabID.PartTime_Senpai, "Prefabs/Characters/Character_PartTime"},
            {PrefabID.Swimmer_Senpai_BeachOutfit_1, "Prefabs/Characters/Character_SwimClub_Beach1"},
            {PrefabID.Swimmer_Senpai, "Prefabs/Characters/Character_SwimClub"},
            //Props
            {PrefabID.PieFaceAddOn, "Prefabs/Characters/piefaceaddon"},
            {PrefabID.Beachball, "Prefabs/Characters/ballRoot"},
            {PrefabID.LotionAddOn, "Prefabs/Characters/lotionRoot"}
        };

        /// <summary>
        /// CG image paths all sit under "Source/CG Export". Some characters have two IDs with
        /// separate files, such as Crammer_Senpai_CG, which gives "Source/CG
        /// Export/crammer_middlecg", and Crammer_Senpai_CG2, which gives "Source/CG
        /// Export/crammer_endcg". Birthday and visit entries follow the same one-ID-one-file
        /// pattern. As in the prefab table, a duplicate SpriteID key makes Add throw during static
        /// initialization. The trailing comma after the last entry is legal in a C# collection
        /// initializer, so a new line can be appended without touching the previous one.
        /// </summary>
        private static readonly Dictionary<SpriteID, string> s_spritePathDictionary = new Dictionary<SpriteID, string>()
        {
            {SpriteID.Nerd_Senpai_CG, "Source/CG Export/Nerd_cg"},
            {SpriteID.Young_Senpai_CG, "Source/CG Export/young_cg"},
            {SpriteID.Lazy_Senpai_CG, "Source/CG Export/Lazy_cg"},
            {SpriteID.Art_Club_Senpai_CG, "Source/CG Export/art_cg"},
            {SpriteID.Matsuri_Senpai_CG, "Source/CG Export/festival_cg"},
            {SpriteID.Science_Lab_Senpai_CG, "Source/CG Export/science_cg"},
            {SpriteID.Gamer_Senpai_CG, "Source/CG Export/gamer_endcg"},
            {SpriteID.Gourmet_Club_Senpai_CG, "Source/CG Export/gourmet_endcg"},
            {SpriteID.Delinquent_Senpai_CG, "Source/CG Export/delinquent_cg"},
            {SpriteID.Basketball_Captain_Senpai_CG, "Source/CG Export/Basketball_cg"},
            {SpriteID.Drama_Club_Senpai_CG, "Source/CG Export/drama_cg"},
            {SpriteID.Goat_Senpai_CG, "Source/CG Export/Goat_cg"},
            {SpriteID.Calligraphy_Club_Senpai_CG, "Source/CG Export/calligraphy_cg"},
            {SpriteID.Butler_Senpai_CG, "Source/CG Export/Butler_cg"},
            {SpriteID.Student_Council_President_Senpai_CG, "Source/CG Export/council_cg"},
            {SpriteID.Crammer_Senpai_CG, "Source/CG Export/crammer_middlecg"},
            {SpriteID.Idol_Senpai_CG, "Source/CG Export/idol_cg_mid"},
            {SpriteID.Rocker_Senpai_CG, "Source/CG Export/rocker_cg_mid"},
            {SpriteID.Sensei_Senpai_CG, "Source/CG Export/sensei_cg_mid"},
            {SpriteID.Childhood_Friend_Senpai_CG, "Source/CG Export/Childhood_cg_mid"},
            {SpriteID.Crammer_Senpai_CG2, "Source/CG Export/crammer_endcg"},
            {SpriteID.Idol_Senpai_CG2, "Source/CG Export/idol_cg_end"},
            {SpriteID.Rocker_Senpai_CG2, "Source/CG Export/rocker_cg_END"},
            {SpriteID.Sensei_Senpai_CG2, "Source/CG Export/sensei_cg_end"},
            {SpriteID.Childhood_Friend_Senpai_CG2, "Source/CG Export/Childhood_cg_end"},
            {SpriteID.Sensei_CG, "Source/CG Export/docsensei_cg_mid"},
            {SpriteID.Sensei_CG2, "Source/CG Export/docsensei_cg_end"},
            {SpriteID.Playboy_CG, "Source/CG Export/playboy_cg_mid"},
            {SpriteID.Playboy_CG2, "Source/CG Export/playboy_cg_end"},
            {SpriteID.Cupid_CG, "Source/CG Export/cupid_cg"},
            //----Hanami
            {SpriteID.TeaCeremony_CG, "Source/CG Export/Teacer_cg"},
            {SpriteID.Archery_CG, "Source/CG Export/archery_cg"},
            {SpriteID.Ninja_CG, "Source/CG Export/ninjacol1"},
            {SpriteID.TeaCeremony_CG2Visit, "Source/CG Export/Teacer_cg_end"},
            {SpriteID.Archery_CG2Visit, "Source/CG Export/archery_cg_end"},
            {SpriteID.Ninja_CG2Visit, "Source/CG Export/ninja_cg_end"},
            {SpriteID.Sensei_Senpai_CG_Birthday, "Source/CG Export/sensei_cg_birthday"},
            {SpriteID.Lazy_Senpai_CG_Birthday, "Source/CG Export/lazy_cg_bday"},
            {SpriteID.Gourmet_Senpai_CG_Birthday, "Source/CG Export/gourmet_cg_bday"},
            {SpriteID.Crammer_Senpai_CG_Birthday, "Source/CG Export/crammer_cg_bday"},
            {SpriteID.Childhood_CG2Visit, "Source/CG Export/Childhood_cg_extra1"},
            {SpriteID.Basketball_CG2Visit, "Source/CG Export/Basketball_cg_extra1"},
            {SpriteID.Art_CG2Visit, "Source/CG Export/art_cg_extra1"},
        };

        /// <summary>
        /// This spritesheet table is empty but not null. A spritesheet lookup through this pack
        /// finds no path, and code can enumerate or query the table without a null check.
        /// </summary>
        private static readonly Dictionary<SpritesheetID, string> s_spritesheetPathDictionary =
            new Dictionary<SpritesheetID, string>();

        /// <summary>
        /// The material path table is empty in the same way, so this pack names no material paths.
        /// A caller can still query it safely with TryGetValue or ContainsKey.
        /// </summary>
        private static readonly Dictionary<MaterialID, string> s_materialPathDictionary =
            new Dictionary<MaterialID, string>();

        /// <summary>
        /// The SVG paths contain spaces and mixed case, and each string is used exactly as written.
        /// The characters from Nerd to Cupid each have a base face followed by three head gear
        /// entries in their own "Source/Head Gear" folder. The third of these is always BunnyEars.
        /// The NOTE entries point into "Source/UI/Collection/notes". The SPECIALFACE groups pair an
        /// alternate head with head gear whose names end in B or "special". For example,
        /// Goat_Senpai_FACE_FlowerClip maps to ".../Goat Senpai/head1A", while
        /// Goat_Senpai_SPECIALFACE_FlowerClip maps to ".../Goat Senpai/head1B". Beach heads mostly
        /// use head4, with A and B variants for Crammer, Delinquent and Goat.
        /// </summary>
        private static readonly Dictionary<SVGAssetID, string> s_svgAssetPathDictionary =
            new Dictionary<SVGAssetID, string>()
            {
                {SVGAssetID.Nerd_Senpai_FACE, "Source/Characters/uniform/nerd/nerd head"},
                {SVGAssetID.Nerd_Senpai_FACE_BowlHat, "Source/Head Gear/Nerd Senpai/head1"},
                {SVGAssetID.Nerd_Senpai_FACE_HairClip, "Source/Head Gear/Nerd Senpai/head2"},
                {SVGAssetID.Nerd_Senpai_FACE_BunnyEars, "Source/Head Gear/Nerd Senpai/head3"},

                {SVGAssetID.Young_Senpai_FACE, "Source/Characters/uniform/young/young head"},
                {SVGAssetID.Young_Senpai_FACE_PropellerHat, "Source/Head Gear/Young Senpai/head1"},
                {SVGAssetID.Young_Senpai_FACE_SidePony, "Source/Head Gear/Young Senpai/head2"},
                {SVGAssetID.Young_Senpai_FACE_BunnyEars, "Source/Head Gear/Young Senpai/head3"},

                {SVGAssetID.Lazy_Senpai_FACE, "Source/Characters/uniform/lazy/lazy head"},
                {SVGAssetID.Lazy_Senpai_FACE_CatEars, "Source/Head Gear/Lazy Senpai/head1"},
                {SVGAssetID.Lazy_Senpai_FACE_Beanie, "Source/Head Gear/Lazy Senpai/head2"},
                {SVGAssetID.Lazy_Senpai_FACE_BunnyEars, "Source/Head Gear/Lazy Senpai/head3"},

                {SVGAssetID.Art_Club_Senpai_FACE, "Source/Characters/uniform/art/art head"},
                {SVGAssetID.Art_Club_Senpai_FACE_NoBeret, "Source/Head Gear/Art Club Senpai/head1"},
                {SVGAssetID.Art_Club_Senpai_FACE_Beanie, "Source/Head Gear/Art Club Senpai/head2"},
                {SVGAssetID.Art_Club_Senpai_FACE_BunnyEars, "Source/Head Gear/Art Club Senpai/head3"},

                {SVGAssetID.Matsuri_Senpai_FACE, "Source/Characters/matsuri_senpai/matsuri head"},
                {SVGAssetID.Matsuri_Senpai_FACE_NoHeadBand, "Source/Head Gear/School Festival Senpai/head1"},
                {SVGAssetID.Matsuri_Senpai_FACE_HairClip, "Source/Head Gear/School Festival Senpai/head2"},
                {SVGAssetID.Matsuri_Senpai_FACE_BunnyEars, "Source/Head Gear/School Festival Senpai/head3"},

                {SVGAssetID.Science_Lab_Senpai_FACE, "Source/Characters/science_lab_senpai/sciencelab head"},
                {SVGAssetID.Science_Lab_Senpai_FACE_NoGoggles, "Source/Head Gear/Science Lab Senpai/head1"},
                {SVGAssetID.Science_Lab_Senpai_FACE_Glasses, "Source/Head Gear/Science Lab Senpai/head2"},
                {SVGAssetID.Science_Lab_Senpai_FACE_BunnyEars, "Source/Head Gear/Science Lab Senpai/head3"},

                {SVGAssetID.Gamer_Senpai_FACE, "Source/Characters/uniform/gamer/gamer head"},
                {SVGAssetID.Gamer_Senpai_FACE_NoHeadPhones, "Source/Head Gear/Gamer Senpai/head1"},
                {SVGAssetID.Gamer_Senpai_FACE_PonyTail, "Source/Head Gear/Gamer Senpai/head2"},
                {SVGAssetID.Gamer_Senpai_FACE_BunnyEars, "Source/Head Gear/Gamer Senpai/head3"},

                {SVGAssetID.Gourmet_Club_Senpai_FACE, "Source/Characters/uniform/gourmet/gourmet head"},
                {SVGAssetID.Gourmet_Club_Senpai_FACE_NoChefHat, "Source/Head Gear/Gourmet Club Senpai/head1"},
                {SVGAssetID.Gourmet_Club_Senpai_FACE_Beret, "Source/Head Gear/Gourmet Club Senpai/head2"},
                {SVGAssetID.Gourmet_Club_Senpai_FACE_BunnyEars, "Source/Head Gear/Gourmet Club Senpai/head3"},

                {SVGAssetID.Delinquent_Senpai_FACE, "Source/Characters/delinquent/delinquent head 2"},
                {SVGAssetID.Delinquent_Senpai_FACE_EarPierce, "Source/Head Gear/Delinquent Senpai/head1A"},
                {SVGAssetID.Delinquent_Senpai_FACE_BaseballCap, "Source/Head Gear/Delinquent Senpai/head2A"},
                {SVGAssetID.Delinquent_Senpai_FACE_BunnyEars, "Source/Head Gear/Delinquent Senpai/head3A"},

                {SVGAssetID.Basketball_Captain_Senpai_FACE, "Source/Characters/basketball/basketball head"},
                {SVGAssetID.Basketball_Captain_Senpai_FACE_BaseballCap, "Source/Head Gear/Basketball Senpai/head1"},
                {SVGAssetID.Basketball_Captain_Senpai_FACE_DogEars, "Source/Head Gear/Basketball Senpai/head2"},
                {SVGAssetID.Basketball_Captain_Senpai_FACE_BunnyEars, "Source/Head Gear/Basketball Senpai/head3"},

                {SVGAssetID.Drama_Club_Senpai_FACE, "Source/Characters/drama_club_senpai/drama head"},
                {SVGAssetID.Drama_Club_Senpai_FACE_NoCrown, "Source/Head Gear/Drama Club Senpai/head1"},
                {SVGAssetID.Drama_Club_Senpai_FACE_PaperBoyCap, "Source/Head Gear/Drama Club Senpai/head2"},
                {SVGAssetID.Drama_Club_Senpai_FACE_BunnyEars, "Source/Head Gear/Drama Club Senpai/head3"},

                {SVGAssetID.Goat_Senpai_FACE, "Source/Characters/uniform/goat/goat head"},
                {SVGAssetID.Goat_Senpai_FACE_FlowerClip, "Source/Head Gear/Goat Senpai/head1A"},
                {SVGAssetID.Goat_Senpai_FACE_SweatBand, "Source/Head Gear/Goat Senpai/head2A"},
                {SVGAssetID.Goat_Senpai_FACE_BunnyEars, "Source/Head Gear/Goat Senpai/head3A"},

                {SVGAssetID.Calligraphy_Club_Senpai_FACE, "Source/Characters/calligraphy_senpai/calligraphy head"},
                {SVGAssetID.Calligraphy_Club_Senpai_FACE_HairDown, "Source/Head Gear/Calligraphy Senpai/head1"},
                {SVGAssetID.Calligraphy_Club_Senpai_FACE_FlowerHair, "Source/Head Gear/Calligraphy Senpai/head2"},
                {SVGAssetID.Calligraphy_Club_Senpai_FACE_BunnyEars, "Source/Head Gear/Calligraphy Senpai/head3"},

                {SVGAssetID.Butler_Senpai_FACE, "Source/Characters/butler_senpai/butler head"},
                {SVGAssetID.Butler_Senpai_FACE_GoldMonocle, "Source/Head Gear/Butler Senpai/head1"},
                {SVGAssetID.Butler_Senpai_FACE_TopHat, "Source/Head Gear/Butler Senpai/head2"},
                {SVGAssetID.Butler_Senpai_FACE_BunnyEars, "Source/Head Gear/Butler Senpai/head3"},

                {SVGAssetID.Student_Council_President_Senpai_FACE, "Source/Characters/uniform/council/council head"},
                {SVGAssetID.Student_Council_President_Senpai_FACE_CatEars, "Source/Head Gear/Student Council Senpai/head1"},
                {SVGAssetID.Student_Council_President_Senpai_FACE_NoGlasses, "Source/Head Gear/Student Council Senpai/head2"},
                {SVGAssetID.Student_Council_President_Senpai_FACE_BunnyEars, "Source/Head Gear/Student Council Senpai/head3"},

                {SVGAssetID.Crammer_Senpai_FACE, "Source/Characters/crammer_senpai/crammer head"},
                {SVGAssetID.Crammer_Senpai_FACE_ExtraFocusMode, "Source/Head Gear/Crammer Senpai/head1"},
                {SVGAssetID.Crammer_Senpai_FACE_ThickRimmedGlasses, "Source/Head Gear/Crammer Senpai/head2"},
                {SVGAssetID.Crammer_Senpai_FACE_BunnyEars, "Source/Head Gear/Crammer Senpai/head3A"},

                {SVGAssetID.Idol_Senpai_FACE, "Source/Characters/idol/idol head"},
                {SVGAssetID.Idol_Senpai_FACE_DisguisedMode, "Source/Head Gear/Idol Senpai/head1"},
                {SVGAssetID.Idol_Senpai_FACE_Beanie, "Source/Head Gear/Idol Senpai/head2"},
                {SVGAssetID.Idol_Senpai_FACE_BunnyEars, "Source/Head Gear/Idol Senpai/head3"},

                {SVGAssetID.Rocker_Senpai_FACE, "Source/Characters/rocker_senpai/rocker head"},
                {SVGAssetID.Rocker_Senpai_FACE_Bonnet, "Source/Head Gear/Rocker Senpai/head1"},
                {SVGAssetID.Rocker_Senpai_FACE_HairDown, "Source/Head Gear/Rocker Senpai/head2"},
                {SVGAssetID.Rocker_Senpai_FACE_BunnyEars, "Source/Head Gear/Rocker Senpai/head3"},

                {SVGAssetID.Sensei_Senpai_FACE, "Source/Characters/sensei/sensei head"},
                {SVGAssetID.Sensei_Senpai_FACE_CatEars, "Source/Head Gear/Sensei Senpai/head1"},
                {SVGAssetID.Sensei_Senpai_FACE_Glasses, "Source/Head Gear/Sensei Senpai/head2"},
                {SVGAssetID.Sensei_Senpai_FACE_BunnyEars, "Source/Head Gear/Sensei Senpai/head3"},

                {SVGAssetID.Childhood_Friend_Senpai_FACE, "Source/Characters/uniform/childhood/childhood head"},
                {SVGAssetID.Childhood_Friend_Senpai_FACE_PaperBoyCap, "Source/Head Gear/Childhood Friend Senpai/head1"},
                {SVGAssetID.Childhood_Friend_Senpai_FACE_DogEars, "Source/Head Gear/Childhood Friend Senpai/head2"},
                {SVGAssetID.Childhood_Friend_Senpai_FACE_BunnyEars, "Source/Head Gear/Childhood Friend Senpai/head3"},

                {SVGAssetID.Infirmary_Sensei_FACE, "Source/Characters/school infirmary_sensei/schoolinfirmary head"},
                {SVGAssetID.Infirmary_Sensei_FACE_NurseCap, "Source/Head Gear/School Infirmary Senpai/head1"},
                {SVGAssetID.Infirmary_Sensei_FACE_SunHat, "Source/Head Gear/School Infirmary Senpai/head2"},
                {SVGAssetID.Infirmary_Sensei_FACE_BunnyEars, "Source/Head Gear/School Infirmary Senpai/head3"},

                {SVGAssetID.Playboy_Senpai_FACE, "Source/Characters/uniform/playboy/playboy head"},
                {SVGAssetID.Playboy_Senpai_FACE_PonyTail, "Source/Head Gear/Playboy Senpai/head1"},
                {SVGAssetID.Playboy_Senpai_FACE_FlowerBand, "Source/Head Gear/Playboy Senpai/head2"},
                {SVGAssetID.Playboy_Senpai_FACE_BunnyEars, "Source/Head Gear/Playboy Senpai/head3"},

                {SVGAssetID.Cupid_Senpai_FACE, "Source/Characters/uniform/cupid/cupid head"},
                {SVGAssetID.Cupid_Senpai_FACE_WingsHeadBand, "Source/Head Gear/Cupid Senpai/head1"},
                {SVGAssetID.Cupid_Senpai_FACE_FlowerCrown, "Source/Head Gear/Cupid Senpai/head2"},
                {SVGAssetID.Cupid_Senpai_FACE_BunnyEars, "Source/Head Gear/Cupid Senpai/head3"},

                {SVGAssetID.Nerd_Senpai_NOTE, "Source/UI/Collection/notes/Note_Nerd"},
                {SVGAssetID.Young_Senpai_NOTE, "Source/UI/Collection/notes/Note_Young"},
                {SVGAssetID.Lazy_Senpai_NOTE, "Source/UI/Collection/notes/Note_Lazy"},
                {SVGAssetID.Art_Club_Senpai_NOTE, "Source/UI/Collection/notes/Note_ArtClub"},
                {SVGAssetID.Matsuri_Senpai_NOTE, "Source/UI/Collection/notes/Note_Matsuri"},
                {SVGAssetID.Science_Lab_Senpai_NOTE, "Source/UI/Collection/notes/Note_ScienceLab"},
                {SVGAssetID.Gamer_Senpai_NOTE, "Source/UI/Collection/notes/Note_Gamer"},
                {SVGAssetID.Gourmet_Club_Senpai_NOTE, "Source/UI/Collection/notes/Note_GourmetClub"},
                {SVGAssetID.Delinquent_Senpai_NOTE, "Source/UI/Collection/notes/Note_Delinquent"},
                {SVGAssetID.Basketball_Captain_Senpai_NOTE, "Source/UI/Collection/notes/Note_Basketball"},
                {SVGAssetID.Drama_Club_Senpai_NOTE, "Source/UI/Collection/notes/Note_DramaClub"},
                {SVGAssetID.Goat_Senpai_NOTE, "Source/UI/Collection/notes/Note_Goat"},
                {SVGAssetID.Calligraphy_Club_Senpai_NOTE, "Source/UI/Collection/notes/Note_Calligraphy"},
                {SVGAssetID.Butler_Senpai_NOTE, "Source/UI/Collection/notes/Note_Butler"},
                {
                    SVGAssetID.Student_Council_President_Senpai_NOTE,
                    "Source/UI/Collection/notes/Note_StudentCouncilPresident"
                },
                {SVGAssetID.Crammer_Senpai_NOTE, "Source/UI/Collection/notes/Note_Crammer"},
                {SVGAssetID.Idol_Senpai_NOTE, "Source/UI/Collection/notes/Note_Idol"},
                {SVGAssetID.Rocker_Senpai_NOTE, "Source/UI/Collection/notes/Note_Rocker"},
                {SVGAssetID.Sensei_Senpai_NOTE, "Source/UI/Collection/notes/Note_Sensei"},
                {SVGAssetID.Childhood_Friend_Senpai_NOTE, "Source/UI/Collection/notes/Note_ChildhoodFriend"},
                {SVGAssetID.Infirmary_Sensei_NOTE, "Source/UI/Collection/notes/Note_SchoolInfirmary"},
                {SVGAssetID.Playboy_NOTE, "Source/UI/Collection/notes/Note_playboy"},
                {SVGAssetID.Cupid_NOTE, "Source/UI/Collection/notes/Note_Cupid"},
                {SVGAssetID.Tea_Ceremony_NOTE, "Source/UI/Collection/notes/Note_TeaCeremony"},
                {SVGAssetID.Archery_Club_NOTE, "Source/UI/Collection/notes/Note_Archery"},
                {SVGAssetID.Ninja_NOTE, "Source/UI/Collection/notes/Note_ninja"},
                {SVGAssetID.Part_Time_NOTE, "Source/UI/Collection/notes/Note_PartTimeJob"},
                {SVGAssetID.Swim_NOTE, "Source/UI/Collection/notes/Note_SwimTeam"},

                //Motion graphic
                {SVGAssetID.Goat_Senpai_SPECIALFACE, "Source/Characters/uniform/goat/goat head 2"},
                {SVGAssetID.Goat_Senpai_SPECIALFACE_FlowerClip, "Source/Head Gear/Goat Senpai/head1B"},
                {SVGAssetID.Goat_Senpai_SPECIALFACE_SweatBand, "Source/Head Gear/Goat Senpai/head2B"},
                {SVGAssetID.Goat_Senpai_SPECIALFACE_BunnyEars, "Source/Head Gear/Goat Senpai/head3B"},

                {SVGAssetID.Delinquent_Senpai_SPECIALFACE, "Source/Characters/delinquent/delinquent head"},
                {SVGAssetID.Delinquent_Senpai_SPECIALFACE_EarPierce, "Source/Head Gear/Delinquent Senpai/head1B"},
                {SVGAssetID.Delinquent_Senpai_SPECIALFACE_BaseballCap, "Source/Head Gear/Delinquent Senpai/head2B"},
                {SVGAssetID.Delinquent_Senpai_SPECIALFACE_BunnyEars, "Source/Head Gear/Delinquent Senpai/head3B"},

                {SVGAssetID.Crammer_Senpai_SPECIALFACE, "Source/Characters/crammer_senpai/crammer head 2"},
                {SVGAssetID.Crammer_Senpai_SPECIALFACE_ExtraFocusMode, "Source/Head Gear/Crammer Senpai/head1special"},
                {SVGAssetID.Crammer_Senpai_SPECIALFACE_ThickRimmedGlasses, "Source/Head Gear/Crammer Senpai/head2special"},
                {SVGAssetID.Crammer_Senpai_SPECIALFACE_BunnyEars, "Source/Head Gear/Crammer Senpai/head3special"},

                {SVGAssetID.Crammer_Senpai_FACE_BACK_ExtraFocusMode, "Source/Head Gear/Crammer Senpai/head1back"},
                {SVGAssetID.Crammer_Senpai_FACE_BACK_BunnyEars, "Source/Head Gear/Crammer Senpai/head3B"},
                {SVGAssetID.Crammer_Senpai_SPECIALFACE_BACK_BunnyEars, "Source/Head Gear/Crammer Senpai/head3special_back"},

                {SVGAssetID.Delinquent_Senpai_FACE_Chick, "Source/Characters/chx_delinquent/chx delinquent head"},

                //Hanami new
                {SVGAssetID.Young_Senpai_FACE_Bunny, "Source/Characters/bunny_young/young_head"},
                {SVGAssetID.Tea_Senpai_FACE, "Source/Characters/_Hanami Update/Tea Ceremony Senpai/tea_head"},
                {SVGAssetID.Archery_Senpai_FACE, "Source/Characters/_Hanami Update/Archery Senpai/archery_head"},
                {SVGAssetID.Ninja_Senpai_FACE, "Source/Characters/_Hanami Update/Ninja Senpai/ninja_head"},
                //Beach new
                {SVGAssetID.PartTime_Senpai_FACE, "Source/Characters/_Beach Update/Part Timer Senpai/parttimer_head"},
                {SVGAssetID.SwimClub_Senpai_FACE, "Source/Characters/_Beach Update/Swim Club Senpai/swimclub_head"},
                //Hanami
                {SVGAssetID.Tea_Senpai_OniMask, "Source/Head Gear/Tea Ceremony Senpai/head1"},
                {SVGAssetID.Tea_Senpai_Ornament, "Source/Head Gear/Tea Ceremony Senpai/head2"},
                {SVGAssetID.Tea_Senpai_BunnyEars, "Source/Head Gear/Tea Ceremony Senpai/head3"},
                {SVGAssetID.Archery_Senpai_Circlet, "Source/Head Gear/Archery Club Senpai/head1"},
                {SVGAssetID.Archery_Senpai_Glasses, "Source/Head Gear/Archery Club Senpai/head2"},
                {SVGAssetID.Archery_Senpai_BunnyEars, "Source/Head Gear/Archery Club Senpai/head3"},
                {SVGAssetID.Ninja_Senpai_NoMask, "Source/Head Gear/Ninja Senpai/head1"},
                {SVGAssetID.Ninja_Senpai_KitsuneMask, "Source/Head Gear/Ninja Senpai/head2"},
                {SVGAssetID.Ninja_Senpai_BunnyEars, "Source/Head Gear/Ninja Senpai/head3"},
                
                //Beach
                {SVGAssetID.Archery_Senpai_BeachHead, "Source/Head Gear/Archery Club Senpai/head4"},
                {SVGAssetID.Art_Senpai_BeachHead, "Source/Head Gear/Art Club Senpai/head4"},
                {SVGAssetID.Basketball_Senpai_BeachHead, "Source/Head Gear/Basketball Senpai/head4"},
                {SVGAssetID.Butler_Senpai_BeachHead, "Source/Head Gear/Butler Senpai/head4"},
                {SVGAssetID.Calligraphy_Senpai_BeachHead, "Source/Head Gear/Calligraphy Senpai/head4"},
                {SVGAssetID.Childhood_Senpai_BeachHead, "Source/Head Gear/Childhood Friend Senpai/head4"},
                {SVGAssetID.Crammer_Senpai_BeachHead, "Source/Head Gear/Crammer Senpai/head4A"},
                {SVGAssetID.Crammer_Senpai_SPECIALFACE_BeachHead, "Source/Head Gear/Crammer Senpai/head4B"},
                {SVGAssetID.Cupid_Senpai_BeachHead, "Source/Head Gear/Cupid Senpai/head4"},
                {SVGAssetID.Delinquent_Senpai_BeachHead, "Source/Head Gear/Delinquent Senpai/head4A"},
                {SVGAssetID.Delinquent_Senpai_SPECIALFACE_BeachHead, "Source/Head Gear/Delinquent Senpai/head4B"},
                {SVGAssetID.Drama_Senpai_BeachHead, "Source/Head Gear/Drama Club Senpai/head4"},
                {SVGAssetID.Gamer_Senpai_BeachHead, "Source/Head Gear/Gamer Senpai/head4"},
                {SVGAssetID.Goat_Senpai_BeachHead, "Source/Head Gear/Goat Senpai/head4A"},
                {SVGAssetID.Goat_Senpai_SPECIALFACE_BeachHead, "Source/Head Gear/Goat Senpai/head4B"},
                {SVGAssetID.Gourmet_Senpai_BeachHead, "Source/Head Gear/Gourmet Club Senpai/head4"},
                {SVGAssetID.Idol_Senpai_BeachHead, "Source/Head Gear/Idol Senpai/head4"},
                {SVGAssetID.Lazy_Senpai_BeachHead, "Source/Head Gear/Lazy Senpai/head4"},
                {SVGAssetID.Nerd_Senpai_BeachHead, "Source/Head Gear/Nerd Senpai/head4"},
                {SVGAssetID.Ninja_Senpai_BeachHead, "Source/Head Gear/Ninja Senpai/head4"},
                {SVGAssetID.PartTime_Senpai_BeachHead, "Source/Head Gear/PartTime Senpai/head1"},
                {SVGAssetID.PartTime__Senpai_BunnyEars, "Source/Head Gear/PartTime Senpai/head3"},
                {SVGAssetID.Playboy_Senpai_BeachHead, "Source/Head Gear/Playboy Senpai/head4"},
                {SVGAssetID.Rocker_Senpai_BeachHead, "Source/Head Gear/Rocker Senpai/head4"},
                {SVGAssetID.Matsuri_Senpai_BeachHead, "Source/Head Gear/School Festival Senpai/head4"},
                {SVGAssetID.Infirmary_Senpai_BeachHead, "Source/Head Gear/School Infirmary Senpai/head4"},
                {SVGAssetID.Science_Senpai_BeachHead, "Source/Head Gear/Science Lab Senpai/head4"},
                {SVGAssetID.Sensei_Senpai_BeachHead, "Source/Head Gear/Sensei Senpai/head4"},
                {SVGAssetID.Council_Senpai_BeachHead, "Source/Head Gear/Student Council Senpai/head4"},
                {SVGAssetID.SwimClub_Senpai_BeachHead, "Source/Head Gear/SwimClub Senpai/head1"},
                {SVGAssetID.SwimClub_Senpai_BunnyEars, "Source/Head Gear/SwimClub Senpai/head3"},
                {SVGAssetID.Tea_Senpai_BeachHead, "Source/Head Gear/Tea Ceremony Senpai/head4"},
                {SVGAssetID.Young_Senpai_BeachHead, "Source/Head Gear/Young Senpai/head4"},
            };

        /// <summary>
        /// Identifies this manager as the Character pack. ResourceLoader keys its pack table by this value.
        /// </summary>
        public override ResourcePack GetResourcePack()
        {
            // This is a constant, so every instance reports the same pack no matter what state its
            // caches are in, including after _Destroy.
            return ResourcePack.Character;
        }

        /// <summary>
        /// This getter hands out the shared static prefab path table.
        /// </summary>
        protected override Dictionary<PrefabID, string> GetPrefabPathDictionary()
        {
            // The table is returned by reference, not copied. Any Add, Remove or overwrite made
            // through the returned dictionary changes the table for every instance of this class.
            return s_prefabPathDictionary;
        }

        /// <summary>
        /// This getter exposes the live prefab cache of this instance.
        /// </summary>
        protected override Dictionary<PrefabID, GameObject> GetPrefabDictionary()
        {
            // It returns the field as it stands. Before _Destroy this is the cache created in the
            // constructor; afterwards it is null, and indexing the result would throw
            // NullReferenceException.
            return this.m_prefabDictionary;
        }

        /// <summary>
        /// This getter hands out the shared static sprite path table, the one that maps each CG
        /// SpriteID to its "Source/CG Export" path.
        /// </summary>
        protected override Dictionary<SpriteID, string> GetSpritePathDictionary()
        {
            // This is the same static dictionary object for all instances. Changes made through it
            // are not limited to one manager.
            return s_spritePathDictionary;
        }

        /// <summary>
        /// This getter exposes this instance's sprite cache, which _Destroy later clears and sets
        /// to null.
        /// </summary>
        protected override Dictionary<SpriteID, Sprite> GetSpriteDictionary()
        {
            // The getter returns a reference. Adding a Sprite through it fills this instance's
            // cache directly, and other instances are not affected.
            return this.m_spriteDictionary;
        }

        /// <summary>
        /// This getter hands out the empty static spritesheet path table.
        /// </summary>
        protected override Dictionary<SpritesheetID, string> GetSpritesheetPathDictionary()
        {
            // It returns the shared empty dictionary, never null, so a query such as ContainsKey
            // simply reports false.
            return s_spritesheetPathDictionary;
        }

        /// <summary>
        /// This getter exposes the spritesheet cache, in which each value is an array of Sprites.
        /// </summary>
        protected override Dictionary<SpritesheetID, Sprite[]> GetSpritesheetDictionary()
        {
            // It returns the field as it stands. The value is an empty dictionary from
            // construction until _Destroy, and null afterwards.
            return this.m_spritesheetDictionary;
        }

        /// <summary>
        /// This getter hands out the static material path table, which has no entries.
        /// </summary>
        protected override Dictionary<MaterialID, string> GetMaterialPathDictionary()
        {
            // It returns the shared empty dictionary object, which is the same for every instance.
            return s_materialPathDictionary;
        }

        /// <summary>
        /// This getter exposes the material cache field.
        /// </summary>
        protected override Dictionary<MaterialID, Material> GetMaterialDictionary()
        {
            // It returns m_materialDictionary unchanged and adds no handling of its own.
            return this.m_materialDictionary;
        }

        /// <summary>
        /// This getter hands out the shared static SVG path table, which holds the faces, head
        /// gear, notes and beach heads.
        /// </summary>
        protected override Dictionary<SVGAssetID, string> GetSVGAssetPathDictionary()
        {
            // The table is returned by reference, so edits made through it reach every instance of
            // this class.
            return s_svgAssetPathDictionary;
        }

        /// <summary>
        /// This getter exposes this instance's SVG asset cache.
        /// </summary>
        protected override Dictionary<SVGAssetID, SVGAsset> GetSVGAssetDictionary()
        {
            // It returns the dictionary object created in the constructor, and _Destroy does not
            // change this field.
            return this.m_svgAssetDictionary;
        }

        /// <summary>
        /// Teardown handles the prefab, sprite and spritesheet caches, each in the same three
        /// steps: a null check, Clear, then setting the field to null. A second call finds all
        /// three fields null and does nothing. After this method runs, the three matching getters
        /// return null.
        /// </summary>
        protected override void _Destroy()
        {
            // This check is what makes a repeated _Destroy call a no-op for the prefab cache.
            if (this.m_prefabDictionary != null)
            {
                // Clear empties the object itself, so code still holding the reference returned
                // earlier by GetPrefabDictionary also sees an empty cache. Clear removes only the
                // dictionary's references; it does not destroy the loaded GameObjects.
                this.m_prefabDictionary.Clear();
                // Setting the field to null, not only clearing it, keeps a later lookup from refilling
                // the cache: _Load treats a null cache as "keep nothing".
                this.m_prefabDictionary = null;
            }
            // The sprite cache follows the same null-check, Clear, then null sequence as the
            // prefab cache.
            if (this.m_spriteDictionary != null)
            {
                // Clearing first empties any Sprite cache reference that callers obtained from
                // GetSpriteDictionary before teardown.
                this.m_spriteDictionary.Clear();
                // From here on GetSpriteDictionary returns null for this instance.
                this.m_spriteDictionary = null;
            }
            // The spritesheet cache is the last of the three that this method releases.
            if (this.m_spritesheetDictionary != null)
            {
                // Clear drops every Sprite array held under a SpritesheetID. The arrays and their
                // Sprites are not destroyed by this call.
                this.m_spritesheetDictionary.Clear();
                // After this assignment, GetSpritesheetDictionary returns null, and a second
                // _Destroy call skips this block.
                this.m_spritesheetDictionary = null;
            }
        }
    }
}
