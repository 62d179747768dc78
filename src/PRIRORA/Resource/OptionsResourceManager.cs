/*
 * Maps the three options-screen prefab IDs to Resources paths. This pack answers null for every
 * sprite and SVG ID, since it only overrides the prefab table.
 */
using System.Collections.Generic;

namespace PRIRORA.Resource
{
    /// <summary>
    /// The options screens: options, save data backup and FAQ.
    /// </summary>
    public class OptionsResourceManager : ResourceManager
    {
        /// <summary>
        /// Keys must be unique, or type initialization throws.
        /// </summary>
        private static readonly Dictionary<PrefabID, string> s_prefabPathDictionary = new Dictionary<PrefabID, string>()
        {
            {PrefabID.OptionsRoot, "Prefabs/Options Root"},
            {PrefabID.OptionsSaveData, "Prefabs/Options Save Data"},
            {PrefabID.FAQRoot, "Prefabs/FAQ Root"},
        };

        public override ResourcePack GetResourcePack()
        {
            return ResourcePack.Options;
        }

        protected override Dictionary<PrefabID, string> GetPrefabPathDictionary()
        {
            return s_prefabPathDictionary;
        }
    }
}
