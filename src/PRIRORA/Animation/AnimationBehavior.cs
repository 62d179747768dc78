using UnityEngine;

namespace PRIRORA.Animation
{
	/// <summary>
	/// One running animation (made by AnimationLib), on the object it moves. Each frame it moves
	/// its target by the time gone; at the end it runs onEnd and removes itself. Looping ones run
	/// until Finish or Delete. Animations run even while their object is hidden (GameScene times
	/// its return from equip mode with one on the hidden coin counter), so one runner steps them all.
	/// </summary>
	public class AnimationBehavior : MonoBehaviour
	{
		public delegate void OnEndDelegate();

		/// <summary>
		/// Run when the animation ends.
		/// </summary>
		public OnEndDelegate onEnd;

		/// Moves the target to how it is after the given seconds.
		internal delegate void StepDelegate( float time );
		/// Puts back what the animation must not leave behind.
		internal delegate void StopDelegate();

		private StepDelegate m_onStep;
		private StopDelegate m_onStop;
		private float m_duration;
		private float m_time = 0f;
		private bool m_isPaused = false;
		private bool m_isDone = false;

		/// <param name="duration">Seconds; float.MaxValue loops until stopped.</param>
		internal void Setup( float duration, StepDelegate onStep, StopDelegate onStop = null )
		{
			m_duration = duration;
			m_onStep = onStep;
			m_onStop = onStop;
			Runner.Add( this );
		}

		/// <summary>
		/// Steps every running animation once a frame, whether its object is shown or not.
		/// </summary>
		private class Runner : MonoBehaviour
		{
			private static Runner s_instance;
			private readonly System.Collections.Generic.List<AnimationBehavior> m_anims = new System.Collections.Generic.List<AnimationBehavior>();

			public static void Add( AnimationBehavior anim )
			{
				if( s_instance == null )
				{
					GameObject obj = new GameObject( "AnimationRunner" );
					DontDestroyOnLoad( obj );
					s_instance = obj.AddComponent<Runner>();
				}
				s_instance.m_anims.Add( anim );
			}

			void Update()
			{
				m_anims.RemoveAll( anim => anim == null || anim.m_isDone );
				foreach( AnimationBehavior anim in m_anims.ToArray() )
				{
					if( anim != null )
					{
						anim._Step();
					}
				}
			}
		}

		private void _Step()
		{
			if( m_isPaused || m_isDone )
			{
				return;
			}

			m_time += Time.deltaTime;
			if( m_time < m_duration )
			{
				m_onStep( m_time );
			}
			else
			{
				Finish( true );
			}
		}

		/// <summary>
		/// Ends the animation now at its end state; runs onEnd when willCallOnEnd.
		/// </summary>
		public void Finish( bool willCallOnEnd )
		{
			if( m_isDone )
			{
				return;
			}

			if( m_duration < float.MaxValue )
			{
				m_onStep( m_duration );
			}
			Delete();

			if( willCallOnEnd && onEnd != null )
			{
				onEnd();
			}
		}

		public void Pause()
		{
			m_isPaused = true;
		}

		public void Resume()
		{
			m_isPaused = false;
		}

		/// <summary>
		/// Stops the animation where it is, without onEnd.
		/// </summary>
		public void Delete()
		{
			if( m_isDone )
			{
				return;
			}
			m_isDone = true;

			if( m_onStop != null )
			{
				m_onStop();
			}
			Destroy( this );
		}
	}
}
