using UnityEngine;

namespace meltania {
    public enum SkillTargetType
    {
        SELF = 1,  //! skill owner
        SELF_TEAM = 2,  //! skill owner team
        ENEMY = 3,  //! skill enemy
        ENEMY_TEAM = 4, //! skil enemy team
        GETER = 5,   //! skill geter
    };

      /// <summary>
      /// Values 29 and 37 are not defined, and each code is matched by its number.
      /// </summary>
      public enum SkillEffectType
    {
        // ball
        SLAM_DUCK = 0,
        TWO_POINT = 1,
        THREE_POINT = 2,
        DISTURB = 3,
        STEAL = 4,
        BLOCK = 5,
        KEEP_BALL = 6,
        REBOUND = 7,
        DUMMY = 8,
        PASS = 9,
        /* move attr */
        SPEED = 10, // add
        POWER = 11,  //add
        JUMP_RATE = 12, //add
        /* slam duck */
        SLAM_DUCK_RATE = 13, //mul
        SLAM_DUCK_SUC_RATE = 14,
        /* shot */
        SHOT_RATE = 15, //mul
        SHOT_SUC_RATE = 16,
        GUO_REN_RATE = 17,
        GUO_REN_SUC_RATE = 18,
        /* pass */
        PASS_RATE = 19, //mul
        /* take */
        GET_RATE = 20, //mul
        RUN_BALL_RATE = 21,
        /* block */
        BLOCK_RATE = 22,
        BLOCK_SUC_RATE = 23,
        REBOUND_SUC_RATE = 24,
        STEAL_RATE = 25,
        STEAL_SUC_RATE = 26,
        DUMMY1 = 27 ,
        DUMMY2 = 28 ,
        /// <summary>
        /// ALL applies the effect to the whole left team.
        /// </summary>
        ALL = 30, //left team
        MOVE_SPEED = 31, //change speed
        GET_POINT_FIX = 32, //need not protect fix
        SLAM_DUCK_NOW = 33,
        SHOT_NOW =34,//shot best.
        STUN = 35, //disault spoee
        SHOT_IGON_DISTURB = 36,
        MULT_SHOT = 38,

    };
}
