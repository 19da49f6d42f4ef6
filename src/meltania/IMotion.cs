/*
 * Motion contract: begin, update with a float time, and a completion check.
 */
using UnityEngine;

namespace meltania
{
    public interface IMotion
    {
        void begin();
        void update(float _time);
        bool is_over();
    }
}
