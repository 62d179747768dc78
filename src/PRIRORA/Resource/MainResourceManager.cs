/*
 * Maps the Main pack's two popup prefabs and its shared button and currency SVGs to Resources
 * paths, which the ResourceManager base loads on first request and caches. The pack has no sprite
 * table, so GetSprite here always returns null and ResourceLoader asks the other loaded packs.
 */
using System.Collections.Generic;

namespace PRIRORA.Resource
{
    /// <summary>
    /// Shared UI: the general popup, the ad popup, button press sprites and currency icons.
    /// </summary>
    public class MainResourceManager : ResourceManager
    {
        /// <summary>
        /// An ID that is not in this table makes GetPrefab return null for this pack.
        /// </summary>
        private static readonly Dictionary<PrefabID, string> s_prefabPathDictionary = new Dictionary<PrefabID, string>()
        {
            {PrefabID.GenericRoot, "Prefabs/Generic Root"},
            {PrefabID.AdPopUpRoot, "Prefabs/Ad PopUp Root"},
        };

        /// <summary>
        /// Most entries are pressed-state art used while a finger is on a button. If another loaded
        /// pack also has one of these IDs, the pack that ResourceLoader's _Find reaches first
        /// answers.
        /// </summary>
        private static readonly Dictionary<SVGAssetID, string> s_svgAssetPathDictionary = new Dictionary<SVGAssetID, string>()
        {
            {SVGAssetID.MenuButtonPress, "Source/UI/General/btn_menu_pressed"},
            {SVGAssetID.MenuLongButtonPress, "Source/UI/General/btn_menu_long_pressed"},
            {SVGAssetID.BackButtonPress, "Source/UI/General/btn_back_pressed"},
            {SVGAssetID.ArrowButtonPress, "Source/UI/General/btn_arrow_pressed"},
            {SVGAssetID.RedButtonPress, "Source/UI/General/btn_red_pressed"},
            {SVGAssetID.RedLongButton, "Source/UI/General/btn_red_long"},
            {SVGAssetID.RedLongButtonPress, "Source/UI/General/btn_red_long_pressed"},
            {SVGAssetID.BlueButtonPress, "Source/UI/General/btn_blue_pressed"},
            {SVGAssetID.BlueLongButtonPress, "Source/UI/General/btn_blue_long_pressed"},
            {SVGAssetID.FBButtonPress, "Source/UI/General/btn_fb_pressed"},
            {SVGAssetID.FBLongButtonPress, "Source/UI/General/btn_fb_long_pressed"},
            {SVGAssetID.TwitterButtonPress, "Source/UI/General/btn_twitter_pressed"},
            {SVGAssetID.ChangeButtonPress, "Source/UI/General/btn_change_pressed"},
            {SVGAssetID.CollectionViewButtonPress, "Source/UI/Collection/btn_view_pressed"},
            {SVGAssetID.IconCoin, "Source/UI/General/icn_coin"},
            {SVGAssetID.IconGem, "Source/UI/General/icn_gem"},
        };

        /// <summary>
        /// ResourceLoader stores the manager under this value after testing the requested pack, so
        /// it must stay ResourcePack.Main.
        /// </summary>
        public override ResourcePack GetResourcePack()
        {
            return ResourcePack.Main;
        }

        protected override Dictionary<PrefabID, string> GetPrefabPathDictionary()
        {
            return s_prefabPathDictionary;
        }

        protected override Dictionary<SVGAssetID, string> GetSVGAssetPathDictionary()
        {
            return s_svgAssetPathDictionary;
        }
    }
}
