/*
 * Maps the Game pack's prefab, sprite and SVG IDs to Resources paths, which the ResourceManager
 * base reads through the three path overrides and loads on first request. The sprite table and the
 * coffee machine part of the SVG table are built by loops during type initialization. Whenever the
 * InteractionRoot prefab is fetched, including from the cache, _ShapePrefab edits the shared asset
 * before it is returned, so instances that ResourceLoader makes from it start in that state.
 */
using System.Collections.Generic;

namespace PRIRORA.Resource
{
    /// <summary>
    /// The cafe and the screens opened from it: scene roots, cafe themes, coffee machine sprites
    /// and interaction CGs.
    /// </summary>
    public class GameResourceManager : ResourceManager
    {
        /// <summary>
        /// A duplicate key here throws during type initialization. An ID missing here makes this
        /// pack answer null, and ResourceLoader asks the other loaded packs.
        /// </summary>
        private static readonly Dictionary<PrefabID, string> s_prefabPathDictionary = new Dictionary<PrefabID, string>()
        {
            {PrefabID.GameRoot, "Prefabs/Game Root"},
            {PrefabID.GachaRoot, "Prefabs/Gacha Root"},
            {PrefabID.CollectionRoot, "Prefabs/Collection Root"},
            {PrefabID.InteractionRoot, "Prefabs/Interaction Root"},
            {PrefabID.InteractionHUDRoot, "Prefabs/Interaction HUD Root"},
            {PrefabID.CGEventRoot, "Prefabs/CG Event Root"},
            {PrefabID.NoteEventRoot, "Prefabs/Note Event Root"},
            {PrefabID.InventoryRoot, "Prefabs/Inventory Root"},
            {PrefabID.ShopRoot, "Prefabs/Shop Root"},
            {PrefabID.SenpaiRoot, "Prefabs/Senpai Root"},
            {PrefabID.SalesRoot, "Prefabs/Sales Root"},
            {PrefabID.NotesRoot, "Prefabs/Notes Root"},
            {PrefabID.CGRoot, "Prefabs/CG Root"},
            {PrefabID.PictureSaveRoot, "Prefabs/Picture Save Root"},
            {PrefabID.ThemeRoot, "Prefabs/Theme Root"},
            //Themes, in theme order
            {PrefabID.CafeSquare, "Prefabs/Themes/Cafe Square"},
            {PrefabID.CafeClassicCountry, "Prefabs/Themes/Classic Country"},
            {PrefabID.CafeCityKitty, "Prefabs/Themes/City Kitty"},
            {PrefabID.CafeSweetStripes, "Prefabs/Themes/Sweet Stripes"},
            {PrefabID.CafeLovelyValentines, "Prefabs/Themes/Lovely Valentines"},
            {PrefabID.CafeElegantWhiteDay, "Prefabs/Themes/Elegant White Day"},
            {PrefabID.CafeTropicalBananas, "Prefabs/Themes/Tropical Bananas"},
            {PrefabID.CafeHappyEaster, "Prefabs/Themes/Happy Easter"},
            {PrefabID.CafeSakuraHanami, "Prefabs/Themes/Sakura Hanami"},
            {PrefabID.CafeYozakuraHanami, "Prefabs/Themes/Yozakura Hanami"},
            {PrefabID.CafeSummerBeach, "Prefabs/Themes/Summer Beach"},
            {PrefabID.CafeTwilightBeach, "Prefabs/Themes/Twilight Beach"},
        };

        /// <summary>
        /// Each interaction CG is at its ID's name in lower case without "_cg", e.g.
        /// "Source/CG Export/Interaction/nerd_interaction_eyes".
        /// </summary>
        private static readonly Dictionary<SpriteID, string> s_spritePathDictionary = _SpritePaths();

        /// <summary>
        /// The four cake entries are written out, and _AddHufferPaths then adds 21 more to the same
        /// dictionary, so an ID in both would throw on Add.
        /// </summary>
        private static readonly Dictionary<SVGAssetID, string> s_svgAssetPathDictionary = _AddHufferPaths( new Dictionary<SVGAssetID, string>()
        {
            {SVGAssetID.CakeBitten_1, "Source/UI/Interaction/cake_bitten1"},
            {SVGAssetID.CakeBitten_2, "Source/UI/Interaction/cake_bitten2"},
            {SVGAssetID.CakeBitten_3, "Source/UI/Interaction/cake_bitten3"},
            {SVGAssetID.CakeBitten_4, "Source/UI/Interaction/cake_bitten4"},
        } );

        /// <summary>
        /// Covers every enum value from the first ID to the last, inclusive, so the SpriteID
        /// members between them must be contiguous and all belong to this table.
        /// </summary>
        private static Dictionary<SpriteID, string> _SpritePaths()
        {
            Dictionary<SpriteID, string> paths = new Dictionary<SpriteID, string>();
            for( SpriteID id = SpriteID.NERD_Interaction_CG; id <= SpriteID.SWIMMER_Interaction_CG_Eyes; ++id )
            {
                // ToLowerInvariant keeps the path independent of the device culture. Replace drops
                // every "_cg", e.g. SWIMMER_Interaction_CG becomes "swimmer_interaction".
                paths.Add( id, "Source/CG Export/Interaction/" + id.ToString().ToLowerInvariant().Replace( "_cg", "" ) );
            }
            return paths;
        }

        /// <summary>
        /// The coffee machine full, half and empty, for coffees 0-6 (HufferFull_0 on), e.g.
        /// "Source/Coffee Machine/huffer_half_3".
        /// </summary>
        private static Dictionary<SVGAssetID, string> _AddHufferPaths( Dictionary<SVGAssetID, string> paths )
        {
            string[] states = { "full", "half", "empty" };
            for( int i = 0; i < states.Length * 7; ++i )
            {
                // i / 7 picks the state and i % 7 the coffee number, e.g. i = 15 gives "empty" and
                // 1 under HufferFull_0 + 15, so the enum order after HufferFull_0 decides which ID
                // gets which file.
                paths.Add( SVGAssetID.HufferFull_0 + i, "Source/Coffee Machine/huffer_" + states[i / 7] + "_" + ( i % 7 ) );
            }
            return paths;
        }

        /// <summary>
        /// ResourceLoader tests the requested pack but stores the manager under this value, so it
        /// must stay ResourcePack.Game.
        /// </summary>
        public override ResourcePack GetResourcePack()
        {
            return ResourcePack.Game;
        }

        /// <summary>
        /// All instances share these static tables, and the base only reads them.
        /// </summary>
        protected override Dictionary<PrefabID, string> GetPrefabPathDictionary()
        {
            return s_prefabPathDictionary;
        }

        protected override Dictionary<SpriteID, string> GetSpritePathDictionary()
        {
            return s_spritePathDictionary;
        }

        protected override Dictionary<SVGAssetID, string> GetSVGAssetPathDictionary()
        {
            return s_svgAssetPathDictionary;
        }

        /// <summary>
        /// What the Interaction Root art starts hidden: the hints, popups and effects the scene shows
        /// step by step.
        /// </summary>
        private static readonly string[] s_interactionHidden =
        {
            "cover", "whiteCover", "UPPER_CENTER/MakeDokiDokiTMP", "UPPER_CENTER/BlushTMP", "UPPER_CENTER/headerLoveMode",
            "UPPER_CENTER/header/bar/tutorial_stuff/light_flash", "UPPER_CENTER/header/bar/tutorial_stuff/dark_flash",
            "UPPER_CENTER/header/bar/tutorial_stuff/fuschia_flash", "UPPER_CENTER/header/bar/tutorial_stuff/fuschia_flash2",
            "UPPER_CENTER/header/bar/tutorial_stuff/fuschia_fill", "UPPER_CENTER/header/bar/bubble/filled",
            "UPPER_RIGHT/buttons/buy button", "MIDDLE_CENTER/text_root/ToContinueTMP", "MIDDLE_CENTER/text_root/OneADayTMP",
            "MIDDLE_CENTER/text_root/7HeartsTMP", "MIDDLE_CENTER/text_root/CafeSpecialTMP", "MIDDLE_CENTER/text_root/SuperLoveModeTMP",
            "MIDDLE_CENTER/fingerGuide", "MIDDLE_CENTER/buttons/ok", "MIDDLE_CENTER/buttons/ok_pressed", "MIDDLE_CENTER/heartsSparkles",
            "MIDDLE_CENTER/Popup", "MIDDLE_CENTER/cake", "MIDDLE_CENTER/Complete", "MIDDLE_CENTER/Complete/StarRoot",
            "MIDDLE_CENTER/explosion", "MIDDLE_CENTER/explosion2", "MIDDLE_CENTER/SuperLoveMode", "LOWER_CENTER/text_space",
            "LOWER_CENTER/text_space/continue", "LOWER_CENTER/cg_spot/blush", "LOWER_CENTER/cg_spot/eyes_closed",
            "LOWER_LEFT/gem", "LOWER_LEFT/coin", "STORAGE/Expressions/blush"
        };

        /// <summary>
        /// The Interaction Root art holds 12 hearts to rub with their rays and 10 rub-effect hearts,
        /// all hidden, starts its step-by-step parts hidden, and puts the cake away from the mouth.
        /// </summary>
        protected override void _ShapePrefab( PrefabID id, UnityEngine.GameObject prefab )
        {
            // Every other prefab is returned as loaded.
            if( id != PrefabID.InteractionRoot )
            {
                return;
            }
            // Hearts_root and heartray_root each need at least 12 children and STORAGE/Hearts at
            // least 10, or GetChild throws. With i = 10 and 11, children 0 and 1 of STORAGE/Hearts
            // are hidden a second time.
            for( int i = 0; i < 12; ++i )
            {
                prefab.transform.FindChild( "MIDDLE_CENTER/hearts_root" ).GetChild( i ).gameObject.SetActive( false );
                prefab.transform.FindChild( "MIDDLE_CENTER/heartray_root" ).GetChild( i ).gameObject.SetActive( false );
                prefab.transform.FindChild( "STORAGE/Hearts" ).GetChild( i % 10 ).gameObject.SetActive( false );
            }
            // Each path must exist under the prefab, or FindChild returns null and the call
            // throws.
            foreach( string path in s_interactionHidden )
            {
                prefab.transform.FindChild( path ).gameObject.SetActive( false );
            }
            // The offset is in the cake's parent space, under MIDDLE_CENTER. It is written on
            // every fetch, so the asset is put back to this position even if something moved it.
            prefab.transform.FindChild( "MIDDLE_CENTER/cake" ).localPosition = new UnityEngine.Vector3( 200f, -300f, 0f );
        }
    }
}
