using System.Collections.Generic;

namespace PRIRORA.Resource
{
    /// <summary>
    /// The cafe and the screens opened from it: scene roots, cafe themes, coffee machine sprites
    /// and interaction CGs.
    /// </summary>
    public class GameResourceManager : ResourceManager
    {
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

        private static readonly Dictionary<SpriteID, string> s_spritePathDictionary = new Dictionary<SpriteID, string>()
        {
            {SpriteID.NERD_Interaction_CG, "Source/CG Export/Interaction/nerd_interaction"},
            {SpriteID.NERD_Interaction_CG_Eyes, "Source/CG Export/Interaction/nerd_interaction_eyes"},
            {SpriteID.YOUNG_Interaction_CG, "Source/CG Export/Interaction/young_interaction"},
            {SpriteID.YOUNG_Interaction_CG_Eyes, "Source/CG Export/Interaction/young_interaction_eyes"},
            {SpriteID.LAZY_Interaction_CG, "Source/CG Export/Interaction/lazy_interaction"},
            {SpriteID.LAZY_Interaction_CG_Eyes, "Source/CG Export/Interaction/lazy_interaction_eyes"},
            {SpriteID.ART_Interaction_CG, "Source/CG Export/Interaction/art_interaction"},
            {SpriteID.ART_Interaction_CG_Eyes, "Source/CG Export/Interaction/art_interaction_eyes"},
            {SpriteID.FESTIVAL_Interaction_CG, "Source/CG Export/Interaction/festival_interaction"},
            {SpriteID.FESTIVAL_Interaction_CG_Eyes, "Source/CG Export/Interaction/festival_interaction_eyes"},
            {SpriteID.SCIENCE_Interaction_CG, "Source/CG Export/Interaction/science_interaction"},
            {SpriteID.SCIENCE_Interaction_CG_Eyes, "Source/CG Export/Interaction/science_interaction_eyes"},
            {SpriteID.GAMER_Interaction_CG, "Source/CG Export/Interaction/gamer_interaction"},
            {SpriteID.GAMER_Interaction_CG_Eyes, "Source/CG Export/Interaction/gamer_interaction_eyes"},
            {SpriteID.GOURMET_Interaction_CG, "Source/CG Export/Interaction/gourmet_interaction"},
            {SpriteID.GOURMET_Interaction_CG_Eyes, "Source/CG Export/Interaction/gourmet_interaction_eyes"},
            {SpriteID.DELINQUENT_Interaction_CG, "Source/CG Export/Interaction/delinquent_interaction"},
            {SpriteID.DELINQUENT_Interaction_CG_Eyes, "Source/CG Export/Interaction/delinquent_interaction_eyes"},
            {SpriteID.BASKETBALL_Interaction_CG, "Source/CG Export/Interaction/basketball_interaction"},
            {SpriteID.BASKETBALL_Interaction_CG_Eyes, "Source/CG Export/Interaction/basketball_interaction_eyes"},
            {SpriteID.DRAMA_Interaction_CG, "Source/CG Export/Interaction/drama_interaction"},
            {SpriteID.DRAMA_Interaction_CG_Eyes, "Source/CG Export/Interaction/drama_interaction_eyes"},
            {SpriteID.GOAT_Interaction_CG, "Source/CG Export/Interaction/goat_interaction"},
            {SpriteID.GOAT_Interaction_CG_Eyes, "Source/CG Export/Interaction/goat_interaction_eyes"},
            {SpriteID.CALLIGRAPHY_Interaction_CG, "Source/CG Export/Interaction/calligraphy_interaction"},
            {SpriteID.CALLIGRAPHY_Interaction_CG_Eyes, "Source/CG Export/Interaction/calligraphy_interaction_eyes"},
            {SpriteID.BUTLER_Interaction_CG, "Source/CG Export/Interaction/butler_interaction"},
            {SpriteID.BUTLER_Interaction_CG_Eyes, "Source/CG Export/Interaction/butler_interaction_eyes"},
            {SpriteID.COUNCIL_Interaction_CG, "Source/CG Export/Interaction/council_interaction"},
            {SpriteID.COUNCIL_Interaction_CG_Eyes, "Source/CG Export/Interaction/council_interaction_eyes"},
            {SpriteID.CRAMMER_Interaction_CG, "Source/CG Export/Interaction/crammer_interaction"},
            {SpriteID.CRAMMER_Interaction_CG_Eyes, "Source/CG Export/Interaction/crammer_interaction_eyes"},
            {SpriteID.IDOL_Interaction_CG, "Source/CG Export/Interaction/idol_interaction"},
            {SpriteID.IDOL_Interaction_CG_Eyes, "Source/CG Export/Interaction/idol_interaction_eyes"},
            {SpriteID.ROCKER_Interaction_CG, "Source/CG Export/Interaction/rocker_interaction"},
            {SpriteID.ROCKER_Interaction_CG_Eyes, "Source/CG Export/Interaction/rocker_interaction_eyes"},
            {SpriteID.SENSEI_Interaction_CG, "Source/CG Export/Interaction/sensei_interaction"},
            {SpriteID.SENSEI_Interaction_CG_Eyes, "Source/CG Export/Interaction/sensei_interaction_eyes"},
            {SpriteID.CHILDHOOD_Interaction_CG, "Source/CG Export/Interaction/childhood_interaction"},
            {SpriteID.CHILDHOOD_Interaction_CG_Eyes, "Source/CG Export/Interaction/childhood_interaction_eyes"},
            {SpriteID.DOCSENSEI_Interaction_CG, "Source/CG Export/Interaction/docsensei_interaction"},
            {SpriteID.DOCSENSEI_Interaction_CG_Eyes, "Source/CG Export/Interaction/docsensei_interaction_eyes"},
            {SpriteID.PLAYBOY_Interaction_CG, "Source/CG Export/Interaction/playboy_interaction"},
            {SpriteID.PLAYBOY_Interaction_CG_Eyes, "Source/CG Export/Interaction/playboy_interaction_eyes"},
            {SpriteID.CUPID_Interaction_CG, "Source/CG Export/Interaction/cupid_interaction"},
            {SpriteID.CUPID_Interaction_CG_Eyes, "Source/CG Export/Interaction/cupid_interaction_eyes"},
            {SpriteID.TEA_Interaction_CG, "Source/CG Export/Interaction/tea_interaction"},
            {SpriteID.TEA_Interaction_CG_Eyes, "Source/CG Export/Interaction/tea_interaction_eyes"},
            {SpriteID.ARCHERY_Interaction_CG, "Source/CG Export/Interaction/archery_interaction"},
            {SpriteID.ARCHERY_Interaction_CG_Eyes, "Source/CG Export/Interaction/archery_interaction_eyes"},
            {SpriteID.NINJA_Interaction_CG, "Source/CG Export/Interaction/ninja_interaction"},
            {SpriteID.NINJA_Interaction_CG_Eyes, "Source/CG Export/Interaction/ninja_interaction_eyes"},
            {SpriteID.PARTTIME_Interaction_CG, "Source/CG Export/Interaction/parttime_interaction"},
            {SpriteID.PARTTIME_Interaction_CG_Eyes, "Source/CG Export/Interaction/parttime_interaction_eyes"},
            {SpriteID.SWIMMER_Interaction_CG, "Source/CG Export/Interaction/swimmer_interaction"},
            {SpriteID.SWIMMER_Interaction_CG_Eyes, "Source/CG Export/Interaction/swimmer_interaction_eyes"},
        };

        private static readonly Dictionary<SVGAssetID, string> s_svgAssetPathDictionary = new Dictionary<SVGAssetID, string>()
        {
            {SVGAssetID.CakeBitten_1, "Source/UI/Interaction/cake_bitten1"},
            {SVGAssetID.CakeBitten_2, "Source/UI/Interaction/cake_bitten2"},
            {SVGAssetID.CakeBitten_3, "Source/UI/Interaction/cake_bitten3"},
            {SVGAssetID.CakeBitten_4, "Source/UI/Interaction/cake_bitten4"},
            //Coffee machine: full, half and empty, coffees 0-6
            {SVGAssetID.HufferFull_0, "Source/Coffee Machine/huffer_full_0"},
            {SVGAssetID.HufferFull_1, "Source/Coffee Machine/huffer_full_1"},
            {SVGAssetID.HufferFull_2, "Source/Coffee Machine/huffer_full_2"},
            {SVGAssetID.HufferFull_3, "Source/Coffee Machine/huffer_full_3"},
            {SVGAssetID.HufferFull_4, "Source/Coffee Machine/huffer_full_4"},
            {SVGAssetID.HufferFull_5, "Source/Coffee Machine/huffer_full_5"},
            {SVGAssetID.HufferFull_6, "Source/Coffee Machine/huffer_full_6"},
            {SVGAssetID.HufferHalf_0, "Source/Coffee Machine/huffer_half_0"},
            {SVGAssetID.HufferHalf_1, "Source/Coffee Machine/huffer_half_1"},
            {SVGAssetID.HufferHalf_2, "Source/Coffee Machine/huffer_half_2"},
            {SVGAssetID.HufferHalf_3, "Source/Coffee Machine/huffer_half_3"},
            {SVGAssetID.HufferHalf_4, "Source/Coffee Machine/huffer_half_4"},
            {SVGAssetID.HufferHalf_5, "Source/Coffee Machine/huffer_half_5"},
            {SVGAssetID.HufferHalf_6, "Source/Coffee Machine/huffer_half_6"},
            {SVGAssetID.HufferEmpty_0, "Source/Coffee Machine/huffer_empty_0"},
            {SVGAssetID.HufferEmpty_1, "Source/Coffee Machine/huffer_empty_1"},
            {SVGAssetID.HufferEmpty_2, "Source/Coffee Machine/huffer_empty_2"},
            {SVGAssetID.HufferEmpty_3, "Source/Coffee Machine/huffer_empty_3"},
            {SVGAssetID.HufferEmpty_4, "Source/Coffee Machine/huffer_empty_4"},
            {SVGAssetID.HufferEmpty_5, "Source/Coffee Machine/huffer_empty_5"},
            {SVGAssetID.HufferEmpty_6, "Source/Coffee Machine/huffer_empty_6"},
        };

        public override ResourcePack GetResourcePack()
        {
            return ResourcePack.Game;
        }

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
            if( id != PrefabID.InteractionRoot )
            {
                return;
            }
            for( int i = 0; i < 12; ++i )
            {
                prefab.transform.FindChild( "MIDDLE_CENTER/hearts_root" ).GetChild( i ).gameObject.SetActive( false );
                prefab.transform.FindChild( "MIDDLE_CENTER/heartray_root" ).GetChild( i ).gameObject.SetActive( false );
                prefab.transform.FindChild( "STORAGE/Hearts" ).GetChild( i % 10 ).gameObject.SetActive( false );
            }
            foreach( string path in s_interactionHidden )
            {
                prefab.transform.FindChild( path ).gameObject.SetActive( false );
            }
            prefab.transform.FindChild( "MIDDLE_CENTER/cake" ).localPosition = new UnityEngine.Vector3( 200f, -300f, 0f );
        }
    }
}
