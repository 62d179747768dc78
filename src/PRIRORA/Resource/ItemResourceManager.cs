using System.Collections.Generic;

namespace PRIRORA.Resource
{
    /// <summary>
    /// Item sprites: the coffees (beans) and the shop items.
    /// </summary>
    public class ItemResourceManager : ResourceManager
    {
        /// <summary>
        /// Each sprite is at its ID's name in lower case, e.g. "Source/Items/item1".
        /// </summary>
        private static readonly Dictionary<SpriteID, string> s_spritePathDictionary = _SpritePaths();

        private static Dictionary<SpriteID, string> _SpritePaths()
        {
            Dictionary<SpriteID, string> paths = new Dictionary<SpriteID, string>();
            for( SpriteID id = SpriteID.Basic_Beans; id <= SpriteID.Item70; ++id )
            {
                paths.Add( id, "Source/Items/" + id.ToString().ToLowerInvariant() );
            }
            return paths;
        }

        public override ResourcePack GetResourcePack()
        {
            return ResourcePack.Item;
        }

        protected override Dictionary<SpriteID, string> GetSpritePathDictionary()
        {
            return s_spritePathDictionary;
        }
    }
}
