// Stands in for UnityEngine.Animator (Mecanim). No clips ship, so playing a state shows nothing;
// the Animator keeps its speed.
namespace UnityEngine
{
	/// <summary>Animation state machine component.</summary>
	public class Animator : Behaviour
	{
		public float speed { get; set; } = 1f;

		public void Play(string stateName) { }

		public void Play(string stateName, int layer, float normalizedTime) { }
	}
}
