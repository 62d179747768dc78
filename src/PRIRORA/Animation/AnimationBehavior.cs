using UnityEngine;

namespace PRIRORA.Animation
{
	/// <summary>
	/// One running animation (made by AnimationLib), on the object it moves. Each frame it moves
	/// its target by the time gone; at the end it runs onEnd and removes itself. Looping ones run
	/// until Finish or Delete.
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
		}

		void Update()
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
