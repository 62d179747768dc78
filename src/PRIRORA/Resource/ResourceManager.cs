using System.Collections.Generic;
using SVGImporter;
using UnityEngine;

namespace PRIRORA.Resource
{
    /// <summary>
    /// One asset pack: a subclass supplies the ID-to-path tables of its pack (and may supply its own
    /// caches); this class loads an asset with Resources.Load the first time its ID is asked for and
    /// keeps it in the cache. A pack answers null for an ID that is not in its tables.
    /// </summary>
    public abstract class ResourceManager
    {
        /// <summary>
        /// The span of IDs that belong to the pack, set by packs that own a block of an enum
        /// (the character pack: CHAR_START..CHAR_END). Lookups go by the path tables.
        /// </summary>
        protected PrefabID m_startPrefabID;
        protected PrefabID m_endPrefabID;
        protected SpriteID m_startSpriteID;
        protected SpriteID m_endSpriteID;
        protected SVGAssetID m_startSVGAssetID;
        protected SVGAssetID m_endSVGAssetID;

        private Dictionary<PrefabID, GameObject> m_prefabCache = new Dictionary<PrefabID, GameObject>();
        private Dictionary<SpriteID, Sprite> m_spriteCache = new Dictionary<SpriteID, Sprite>();
        private Dictionary<SVGAssetID, SVGAsset> m_svgAssetCache = new Dictionary<SVGAssetID, SVGAsset>();

        public abstract ResourcePack GetResourcePack();

        protected virtual Dictionary<PrefabID, string> GetPrefabPathDictionary() { return null; }
        protected virtual Dictionary<PrefabID, GameObject> GetPrefabDictionary() { return m_prefabCache; }
        protected virtual Dictionary<SpriteID, string> GetSpritePathDictionary() { return null; }
        protected virtual Dictionary<SpriteID, Sprite> GetSpriteDictionary() { return m_spriteCache; }
        protected virtual Dictionary<SpritesheetID, string> GetSpritesheetPathDictionary() { return null; }
        protected virtual Dictionary<SpritesheetID, Sprite[]> GetSpritesheetDictionary() { return null; }
        protected virtual Dictionary<MaterialID, string> GetMaterialPathDictionary() { return null; }
        protected virtual Dictionary<MaterialID, Material> GetMaterialDictionary() { return null; }
        protected virtual Dictionary<SVGAssetID, string> GetSVGAssetPathDictionary() { return null; }
        protected virtual Dictionary<SVGAssetID, SVGAsset> GetSVGAssetDictionary() { return m_svgAssetCache; }

        /// <summary>
        /// Lets a pack with caches of its own drop them.
        /// </summary>
        protected virtual void _Destroy()
        {
        }

        /// <summary>
        /// The prefab asset itself (not an instance), or null when the ID is not in this pack.
        /// </summary>
        public GameObject GetPrefab( PrefabID id )
        {
            GameObject prefab = _Load( id, GetPrefabPathDictionary(), GetPrefabDictionary() );
            if( prefab != null )
            {
                _ShapePrefab( id, prefab );
            }
            return prefab;
        }

        /// <summary>
        /// Lets a pack give a placeholder prefab the children that the art holds and the code counts.
        /// </summary>
        protected virtual void _ShapePrefab( PrefabID id, GameObject prefab )
        {
        }

        public Sprite GetSprite( SpriteID id )
        {
            return _Load( id, GetSpritePathDictionary(), GetSpriteDictionary() );
        }

        public SVGAsset GetSVGAsset( SVGAssetID id )
        {
            return _Load( id, GetSVGAssetPathDictionary(), GetSVGAssetDictionary() );
        }

        /// <summary>
        /// A null cache (a pack's cache after _Destroy) only means nothing is kept. A cached asset
        /// that has since been destroyed is loaded again.
        /// </summary>
        private static T _Load<TID, T>( TID id, Dictionary<TID, string> paths, Dictionary<TID, T> cache ) where T : Object
        {
            T asset;
            if( cache != null && cache.TryGetValue( id, out asset ) && asset != null )
            {
                return asset;
            }

            string path;
            if( paths == null || !paths.TryGetValue( id, out path ) )
            {
                return null;
            }

            asset = Resources.Load<T>( path );
            if( cache != null && asset != null )
            {
                cache[id] = asset;
            }
            return asset;
        }
    }
}
