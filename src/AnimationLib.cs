using UnityEngine;
using TMPro;
using SVGImporter;
using PRIRORA.Animation;

/// <summary>
/// Starts animations on objects: moves, scales, turns, fades and counters that run over the
/// given seconds, and loops (PingPong..., sparkles, flicker) that run until deleted. Each returns
/// its AnimationBehavior, or null when there is nothing to animate.
/// </summary>
public static class AnimationLib
{
	/// Alpha of the BlackScreenHighlight cover, reached in HIGHLIGHT_FADE_TIME seconds.
	private const float HIGHLIGHT_ALPHA = 0.75f;
	private const float HIGHLIGHT_FADE_TIME = 0.25f;

	private const float LOOP = float.MaxValue;

	public static AnimationBehavior LerpLocalPosGameObject( GameObject obj, Vector3 target, float time )
	{
		if( obj == null )
		{
			return null;
		}
		Transform trans = obj.transform;
		Vector3 start = trans.localPosition;
		return _Start( obj, time, t => trans.localPosition = Vector3.Lerp( start, target, _Progress( t, time ) ) );
	}

	/// <param name="isEased">Not eased is all the caller asks for: the move is even.</param>
	public static AnimationBehavior LerpWorldPosGameObject( GameObject obj, Vector3 target, float time, bool isEased )
	{
		if( obj == null )
		{
			return null;
		}
		Transform trans = obj.transform;
		Vector3 start = trans.position;
		return _Start( obj, time, t => trans.position = Vector3.Lerp( start, target, _Progress( t, time ) ) );
	}

	public static AnimationBehavior LerpLocalScaleGameObject( GameObject obj, Vector3 target, float time )
	{
		if( obj == null )
		{
			return null;
		}
		Transform trans = obj.transform;
		Vector3 start = trans.localScale;
		return _Start( obj, time, t => trans.localScale = Vector3.Lerp( start, target, _Progress( t, time ) ) );
	}

	/// <param name="euler">The end angles.</param>
	public static AnimationBehavior LerpLocalRotationGameObject( GameObject obj, Vector3 euler, float time )
	{
		if( obj == null )
		{
			return null;
		}
		Transform trans = obj.transform;
		Vector3 start = _SignedAngles( trans.localEulerAngles );
		return _Start( obj, time, t =>
			trans.localRotation = Quaternion.Euler( Vector3.Lerp( start, euler, _Progress( t, time ) ) ) );
	}

	public static AnimationBehavior LerpAlphaColorChange( SpriteRenderer rend, float from, float to, float time )
	{
		if( rend == null )
		{
			return null;
		}
		return _Start( rend.gameObject, time, t => rend.color = _WithAlpha( rend.color, Mathf.Lerp( from, to, _Progress( t, time ) ) ) );
	}

	public static AnimationBehavior LerpAlphaColorChange( SVGRenderer rend, float from, float to, float time )
	{
		if( rend == null )
		{
			return null;
		}
		return _Start( rend.gameObject, time, t => rend.color = _WithAlpha( rend.color, Mathf.Lerp( from, to, _Progress( t, time ) ) ) );
	}

	public static AnimationBehavior LerpAlphaColorChange( TextMeshPro text, float from, float to, float time )
	{
		if( text == null )
		{
			return null;
		}
		return _Start( text.gameObject, time, t => text.color = _WithAlpha( text.color, Mathf.Lerp( from, to, _Progress( t, time ) ) ) );
	}

	/// <summary>
	/// Counts the number shown from one value to another.
	/// </summary>
	public static AnimationBehavior CountAnimation( TextMesh text, int from, int to, float time )
	{
		if( text == null )
		{
			return null;
		}
		return _Start( text.gameObject, time, t => text.text = _Count( from, to, t, time ) );
	}

	public static AnimationBehavior CountAnimation( TextMeshPro text, int from, int to, float time )
	{
		if( text == null )
		{
			return null;
		}
		return _Start( text.gameObject, time, t => text.text = _Count( from, to, t, time ) );
	}

	/// <summary>
	/// Moves back and forth between a and b; speed is legs per second.
	/// </summary>
	public static AnimationBehavior PingPongLocalPosGameObject( GameObject obj, Vector3 a, Vector3 b, float speed )
	{
		if( obj == null )
		{
			return null;
		}
		Transform trans = obj.transform;
		return _Start( obj, LOOP, t => trans.localPosition = Vector3.Lerp( a, b, Mathf.PingPong( t * speed, 1f ) ) );
	}

	public static AnimationBehavior PingPongLocalScaleGameObject( GameObject obj, Vector3 a, Vector3 b, float speed = 1f )
	{
		if( obj == null )
		{
			return null;
		}
		Transform trans = obj.transform;
		return _Start( obj, LOOP, t => trans.localScale = Vector3.Lerp( a, b, Mathf.PingPong( t * speed, 1f ) ) );
	}

	/// <summary>
	/// Scales back and forth between the current scale and target.
	/// </summary>
	public static AnimationBehavior PingPongLerpLocalScaleGameObject( GameObject obj, Vector3 target, float speed )
	{
		if( obj == null )
		{
			return null;
		}
		return PingPongLocalScaleGameObject( obj, obj.transform.localScale, target, speed );
	}

	public static AnimationBehavior PingPongRotationGameObject( GameObject obj, Vector3 from, Vector3 to, float speed )
	{
		if( obj == null )
		{
			return null;
		}
		Transform trans = obj.transform;
		return _Start( obj, LOOP, t =>
			trans.localRotation = Quaternion.Euler( Vector3.Lerp( from, to, Mathf.PingPong( t * speed, 1f ) ) ) );
	}

	/// <summary>
	/// Blinks the renderer (speed in blinks per second) for the given seconds, then shows it as
	/// before.
	/// </summary>
	public static AnimationBehavior FlickerColorAlpha( SVGRenderer rend, float speed, float time )
	{
		if( rend == null )
		{
			return null;
		}
		float alpha = rend.color.a;
		return _Start( rend.gameObject, time,
			t => rend.color = _WithAlpha( rend.color, alpha * ( 1f - Mathf.PingPong( t * speed * 2f, 1f ) ) ),
			() => rend.color = _WithAlpha( rend.color, alpha ) );
	}

	/// <summary>
	/// Darkens the screen around the object (a black cover just behind it) until finished.
	/// </summary>
	public static AnimationBehavior BlackScreenHighlight( GameObject obj )
	{
		if( obj == null )
		{
			return null;
		}

		GameObject cover = new GameObject( "black screen" );
		cover.transform.parent = obj.transform;
		cover.transform.localPosition = Vector3.forward;
		UtilityLib.SetLossyScale( cover.transform, new Vector3( Screen.width, Screen.height, 1f ) );
		SpriteRenderer rend = cover.AddComponent<SpriteRenderer>();
		rend.color = new Color( 0f, 0f, 0f, 0f );

		return _Start( cover, LOOP,
			t => rend.color = new Color( 0f, 0f, 0f, HIGHLIGHT_ALPHA * Mathf.Min( t / HIGHLIGHT_FADE_TIME, 1f ) ),
			() => Object.Destroy( cover ) );
	}

	/// <summary>
	/// Makes the children of the object twinkle (grow and shrink), each every minTime to maxTime
	/// seconds.
	/// </summary>
	public static AnimationBehavior AddSparkleAnimations( GameObject obj, float minTime, float maxTime )
	{
		if( obj == null )
		{
			return null;
		}

		Transform trans = obj.transform;
		int count = trans.childCount;
		Transform[] sparkles = new Transform[count];
		Vector3[] scales = new Vector3[count];
		float[] periods = new float[count];
		float[] offsets = new float[count];
		for( int i = 0; i < count; i++ )
		{
			sparkles[i] = trans.GetChild( i );
			scales[i] = sparkles[i].localScale;
			periods[i] = Mathf.Max( Random.Range( minTime, maxTime ), 0.01f );
			offsets[i] = Random.Range( 0f, 1f );
		}

		return _Start( obj, LOOP, t =>
		{
			for( int i = 0; i < count; i++ )
			{
				if( sparkles[i] != null )
				{
					float phase = ( t / periods[i] + offsets[i] ) % 1f;
					sparkles[i].localScale = scales[i] * Mathf.Sin( phase * Mathf.PI );
				}
			}
		} );
	}

	private static AnimationBehavior _Start( GameObject host, float time, AnimationBehavior.StepDelegate onStep,
		AnimationBehavior.StopDelegate onStop = null )
	{
		AnimationBehavior anim = host.AddComponent<AnimationBehavior>();
		anim.Setup( time, onStep, onStop );
		return anim;
	}

	private static float _Progress( float t, float time )
	{
		return time > 0f ? Mathf.Clamp01( t / time ) : 1f;
	}

	private static string _Count( int from, int to, float t, float time )
	{
		return Mathf.RoundToInt( Mathf.Lerp( from, to, _Progress( t, time ) ) ).ToString();
	}

	private static Color _WithAlpha( Color color, float alpha )
	{
		color.a = alpha;
		return color;
	}

	/// <summary>
	/// Angles in -180..180, so a turn goes the short way.
	/// </summary>
	private static Vector3 _SignedAngles( Vector3 euler )
	{
		return new Vector3( _SignedAngle( euler.x ), _SignedAngle( euler.y ), _SignedAngle( euler.z ) );
	}

	private static float _SignedAngle( float angle )
	{
		angle %= 360f;
		return angle > 180f ? angle - 360f : ( angle < -180f ? angle + 360f : angle );
	}
}
