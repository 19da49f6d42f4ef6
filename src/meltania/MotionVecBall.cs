/*
 * Moves the match ball along a precomputed flight path. The constructor turns a start position and
 * velocity into a chain of flight segments from PhyWorld and sums their durations into fly_time.
 * begin binds the match ball and takes the first segment. update then moves and spins the ball
 * through each segment in order, and is_over turns true after the last one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace meltania
{
    public class MotionVecBall : IMotion
    {
        private NBall m_ball;
        private DynCollInitStruct m_current_dcis;
        private float m_time;

        private Queue<DynCollInitStruct> m_dcis_que = new Queue<DynCollInitStruct>();

        /// <summary>
        /// Set once the last segment finishes.
        /// </summary>
        private bool m_over;

        private float m_fly_time;

        public MotionVecBall( Vector3 _begin_pos, Vector3 _vec)
        {
            DynCollInitStruct dcis = PhyMath.make_dcis( _vec);
            dcis.init_pos = _begin_pos;
            // normal_fall returns the segments in order, and their finish times add up to the
            // total flight time; for example, 0.8 and 0.3 give 1.1.
            List<DynCollInitStruct> l = PhyWorld.get_single().normal_fall( dcis);

            foreach(var a in l)
            {
                m_fly_time += a.finish_time;
                m_dcis_que.Enqueue(a);
            }
        }

        public void begin()
        {
            m_ball = MatchMain.get_single().get_match().get_ball();

            if (m_dcis_que.Count > 0)
            {
                m_current_dcis = m_dcis_que.Dequeue();
                m_time = 0f;
            }
        }

        /// <summary>
        /// Time is counted within the current segment: position comes from plerp, and speed from
        /// the segment's initial speed after that time. Spin about z is 0.2 times that speed. When
        /// a segment ends, the next one starts from time zero; nothing happens before begin or
        /// after the end.
        /// </summary>
        public void update(float _time)
        {
            if (m_current_dcis != null)
            {
                m_time += _time;
                Vector3 dis = PhyMath.plerp( m_current_dcis, m_time);
                Vector3 v = PhyMath.get_v2_from_v1_a_dt( m_current_dcis.init_speed, m_time);

                m_ball.rotate(new Vector3(0f, 0f, v.magnitude * 0.2f));
                m_ball.set_pos(dis);

                if (m_time >= m_current_dcis.finish_time )
                {
                    if (m_dcis_que.Count > 0)
                    {
                        m_current_dcis = m_dcis_que.Dequeue();
                        m_time = 0f;
                    }
                    else
                    {
                        m_current_dcis = null;
                        m_over = true;
                        return;
                    }
                }
            }
        }

        public bool is_over()
        {
            return m_over;
        }

        public float fly_time()
        {
            return m_fly_time;
        }

    }
}
