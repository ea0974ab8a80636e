using UnityEngine;

namespace UT_Core
{
	/// <summary>
	/// 限时类.
	/// </summary>
	public class FiniteTime
	{
		protected float m_limitTime;		// 限制时间.
		protected float m_startTime;		// 启动时间.
		protected float m_runTime;			// 运行时间.
		protected bool m_isRunning;			// 是否正在运行.
		/// <summary>
		/// Starts paused, so isEnd holds only after Start.
		/// </summary>
		protected bool m_isPause = true;	// 是否暂停.

		///<summary>
		///The cap on run time: the limit, or none when the limit is negative.
		///</summary>
		private float runTimeCap
		{
			get { return m_limitTime < 0 ? float.MaxValue : m_limitTime; }
		}

		///<summary>
		///已经运行的时间.
		///</summary>
		public float passTime
		{
			get 
			{
				// Capped at the limit, if there is one. This value is only meaningful while the timer
				// is running unpaused.
				return Mathf.Min(runTimeCap, Time.realtimeSinceStartup - m_startTime + m_runTime); 
			}
		}

		///<summary>
		///剩余运行的时间.
		///</summary>
		public float restTime
		{
			get
			{
                // A negative limit means no limit: restTime reports -1 and the timer never ends.
                if (m_limitTime < 0)
                {
                    return -1;
                }
				if (m_isPause)
				{
					return m_limitTime - m_runTime;
				}
				return m_limitTime - passTime;
			}
		}

		///<summary>
		///是否运行结束.
		///</summary>
		public bool isEnd
		{
			get 
			{
                if (m_limitTime < 0)
                {
                    return false;
                }

				// A stopped timer or a zero limit counts as ended right away.
				if (!m_isRunning || m_limitTime == 0)
				{
					return true;
				}
				if (m_isPause)
				{
					return m_runTime >= m_limitTime;
				}
				return progress >= 1.0f;
			}
		}

		///<summary>
		///是否暂停.
		///</summary>
		public bool isPause
		{
			get { return m_isPause; }
		}
		
		///<summary>
		///是否运行.
		///</summary>
		public bool isRunning
		{
			get { return m_isRunning; }
		}

		///<summary>
		///限制时间.
		///</summary>
		public float duration
		{
			get { return m_limitTime; }
		}

		///<summary>
		///运行进度.
		///</summary>
		public float progress
		{
			get
			{
				if (m_limitTime <= 0)
				{
					return 0;
				}
                // For example, limit 2 with 0.5 remaining gives 0.75.
                return Mathf.Min(1 - restTime / m_limitTime, 1);
			}
		}

		///<summary>
		///启动运行.
		///</summary>
		public virtual void Start(float limitTime, float runTime, bool isPause)
		{
			m_limitTime = limitTime;
			// The initial run time is clamped to the limit, if there is one. A paused start records
			// no start time, and Resume sets it.
			m_runTime = Mathf.Min(runTimeCap, runTime);
			m_isPause = isPause;
			m_isRunning = true;
			m_startTime = m_isPause ? 0 : Time.realtimeSinceStartup;
		}

		///<summary>
		///暂停运行.
		///</summary>
		public virtual void Pause()
		{
			if (!m_isPause)
			{
				m_isPause = true;
				// Folds the elapsed time into the run time so resuming continues from the same
				// point.
				m_runTime = Mathf.Min(runTimeCap, m_runTime + Time.realtimeSinceStartup - m_startTime);
			}
		}

		///<summary>
		///恢复暂停.
		///</summary>
		public virtual void Resume()
		{
			if (m_isPause)
			{
				m_isPause = false;
				m_startTime = Time.realtimeSinceStartup;
			}
		}

		///<summary>
		///重置.
		///</summary>
		public virtual void Reset(float runTime, bool isPause)
		{
			Start(m_limitTime, runTime, isPause);
		}

		///<summary>
		///停止.
		///</summary>
		public virtual void Stop()
		{
			m_isRunning = false;
			// Zeroing the limit makes isEnd true and progress 0.
			m_limitTime = 0;
		}
	}
}
