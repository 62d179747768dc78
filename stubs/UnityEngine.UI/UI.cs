// Stands in for Unity's UI module (namespace UnityEngine.UI). The game imports the namespace but
// uses none of its types, so it only holds a placeholder that makes the namespace exist.

namespace UnityEngine.UI
{
	/// <summary>Placeholder: no UnityEngine.UI type is used.</summary>
	internal static class UIModule
	{
	}
}
