/*
 * Gives LocalizationText a public parameterless constructor with an empty body.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class LocalizationText
{
    public LocalizationText()
    {
    }
}
