// Stands in for the JsonFx JSON library (namespace JsonFx.Json). The game names the namespace in
// a using but calls nothing in it, so it only holds a placeholder that makes the namespace exist.

namespace JsonFx.Json
{
	/// <summary>Placeholder: no JsonFx type is used.</summary>
	internal static class JsonModule
	{
	}
}
