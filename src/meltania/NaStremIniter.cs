using System.Collections.Generic;

namespace meltania
{
	/// <summary>
	/// Spreads setup work over frames: after begin, each update runs the next pushed step.
	/// </summary>
	public class NaStremIniter
	{
		private Queue<NaStremFun> m_fun_que = new Queue<NaStremFun>();
		private bool m_begin = false;

		public void push( NaStremFun _fun )
		{
			m_fun_que.Enqueue( _fun );
		}

		public void begin()
		{
			m_begin = true;
		}

		public void update()
		{
			if( m_begin && m_fun_que.Count > 0 )
			{
				m_fun_que.Dequeue()();
			}
		}

		public bool is_finish()
		{
			return m_begin && m_fun_que.Count == 0;
		}
	}
}
