/*
 * Maps the announcement and daily screen prefab IDs to Resources paths. The ResourceManager base
 * loads each one on first request and caches it.
 */
using System.Collections.Generic;

namespace PRIRORA.Resource
{
    /// <summary>
    /// The screens shown as a day starts: announcements and the daily gift.
    /// </summary>
    public class TitleResourceManager : ResourceManager
    {
        /// <summary>
        /// Any other prefab ID gets null from this pack.
        /// </summary>
        private static readonly Dictionary<PrefabID, string> s_prefabPathDictionary = new Dictionary<PrefabID, string>()
        {
            {PrefabID.AnnouncementsRoot, "Prefabs/Announcements Root"},
            {PrefabID.DailyRoot, "Prefabs/Daily Root"},
            {PrefabID.DailyMenuRoot, "Prefabs/Daily Menu Root"},
        };

        public override ResourcePack GetResourcePack()
        {
            return ResourcePack.Title;
        }

        protected override Dictionary<PrefabID, string> GetPrefabPathDictionary()
        {
            return s_prefabPathDictionary;
        }
    }
}
