using System.Collections.Generic;
using UnityEngine;

public partial class LocalizationText
{
    /// <summary>
    /// Each static table maps a lookup key to an array of translations; readonly fixes the
    /// reference, not the entries.
    /// </summary>
    public readonly static Dictionary<string, string[]> s_main;

    public readonly static Dictionary<string, string[]> s_cgTexts;

    public readonly static Dictionary<string, string[]> s_charInfo;

    public readonly static Dictionary<string, string[]> s_items;
    
    public readonly static Dictionary<string, string[]> s_outfit;

    public readonly static Dictionary<string, string[]> s_interaction;

    /// <summary>
    /// Instances hold no state; all text lives in the static tables.
    /// </summary>
    public LocalizationText()
    {
    }
}
