using System.Collections.Generic;

namespace PRIRORA.Resource
{
    /// <summary>
    /// Item sprites: the coffees (beans) and the shop items.
    /// </summary>
    public class ItemResourceManager : ResourceManager
    {
        private static readonly Dictionary<SpriteID, string> s_spritePathDictionary = new Dictionary<SpriteID, string>()
        {
            {SpriteID.Basic_Beans, "Source/Items/basic_beans"},
            {SpriteID.Premium_Beans, "Source/Items/premium_beans"},
            {SpriteID.Gourmet_Beans, "Source/Items/gourmet_beans"},
            {SpriteID.Golden_Beans, "Source/Items/golden_beans"},
            {SpriteID.Magic_Beans, "Source/Items/magic_beans"},
            {SpriteID.Mega_Gourmet_Beans, "Source/Items/mega_gourmet_beans"},
            {SpriteID.Mega_Magic_Beans, "Source/Items/mega_magic_beans"},
            {SpriteID.Item1, "Source/Items/item1"},
            {SpriteID.Item2, "Source/Items/item2"},
            {SpriteID.Item3, "Source/Items/item3"},
            {SpriteID.Item4, "Source/Items/item4"},
            {SpriteID.Item5, "Source/Items/item5"},
            {SpriteID.Item6, "Source/Items/item6"},
            {SpriteID.Item7, "Source/Items/item7"},
            {SpriteID.Item8, "Source/Items/item8"},
            {SpriteID.Item9, "Source/Items/item9"},
            {SpriteID.Item10, "Source/Items/item10"},
            {SpriteID.Item11, "Source/Items/item11"},
            {SpriteID.Item12, "Source/Items/item12"},
            {SpriteID.Item13, "Source/Items/item13"},
            {SpriteID.Item14, "Source/Items/item14"},
            {SpriteID.Item15, "Source/Items/item15"},
            {SpriteID.Item16, "Source/Items/item16"},
            {SpriteID.Item17, "Source/Items/item17"},
            {SpriteID.Item18, "Source/Items/item18"},
            {SpriteID.Item19, "Source/Items/item19"},
            {SpriteID.Item20, "Source/Items/item20"},
            {SpriteID.Item21, "Source/Items/item21"},
            {SpriteID.Item22, "Source/Items/item22"},
            {SpriteID.Item23, "Source/Items/item23"},
            {SpriteID.Item24, "Source/Items/item24"},
            {SpriteID.Item25, "Source/Items/item25"},
            {SpriteID.Item26, "Source/Items/item26"},
            {SpriteID.Item27, "Source/Items/item27"},
            {SpriteID.Item28, "Source/Items/item28"},
            {SpriteID.Item29, "Source/Items/item29"},
            {SpriteID.Item30, "Source/Items/item30"},
            {SpriteID.Item31, "Source/Items/item31"},
            {SpriteID.Item32, "Source/Items/item32"},
            {SpriteID.Item33, "Source/Items/item33"},
            {SpriteID.Item34, "Source/Items/item34"},
            {SpriteID.Item35, "Source/Items/item35"},
            {SpriteID.Item36, "Source/Items/item36"},
            {SpriteID.Item37, "Source/Items/item37"},
            {SpriteID.Item38, "Source/Items/item38"},
            {SpriteID.Item39, "Source/Items/item39"},
            {SpriteID.Item40, "Source/Items/item40"},
            {SpriteID.Item41, "Source/Items/item41"},
            {SpriteID.Item42, "Source/Items/item42"},
            {SpriteID.Item43, "Source/Items/item43"},
            {SpriteID.Item44, "Source/Items/item44"},
            {SpriteID.Item45, "Source/Items/item45"},
            {SpriteID.Item46, "Source/Items/item46"},
            {SpriteID.Item47, "Source/Items/item47"},
            {SpriteID.Item48, "Source/Items/item48"},
            {SpriteID.Item49, "Source/Items/item49"},
            {SpriteID.Item50, "Source/Items/item50"},
            {SpriteID.Item51, "Source/Items/item51"},
            {SpriteID.Item52, "Source/Items/item52"},
            {SpriteID.Item53, "Source/Items/item53"},
            {SpriteID.Item54, "Source/Items/item54"},
            {SpriteID.Item55, "Source/Items/item55"},
            {SpriteID.Item56, "Source/Items/item56"},
            {SpriteID.Item57, "Source/Items/item57"},
            {SpriteID.Item58, "Source/Items/item58"},
            {SpriteID.Item59, "Source/Items/item59"},
            {SpriteID.Item60, "Source/Items/item60"},
            {SpriteID.Item61, "Source/Items/item61"},
            {SpriteID.Item62, "Source/Items/item62"},
            {SpriteID.Item63, "Source/Items/item63"},
            {SpriteID.Item64, "Source/Items/item64"},
            {SpriteID.Item65, "Source/Items/item65"},
            {SpriteID.Item66, "Source/Items/item66"},
            {SpriteID.Item67, "Source/Items/item67"},
            {SpriteID.Item68, "Source/Items/item68"},
            {SpriteID.Item69, "Source/Items/item69"},
            {SpriteID.Item70, "Source/Items/item70"},
        };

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
