/*
 * Serializable data for one level: objective text, cash reward, target count and a sniper flag,
 * with getters that return the fields unchanged.
 */
using UnityEngine;
using System;

namespace lansaLor
{
    [Serializable]
    public class Level
    {
        public string objective;
        /// <summary>
        /// Cash added on completion; the failure panel shows half of it.
        /// </summary>
        public int reward;
        public int target;
		public bool isSniperLevel;

		[Serializable]
		public class TargetAchievement
		{
			public bool canTakeHeadShots;
			public int headShots;
		}

		public int getTarget()
        {
            return target;
        }

        public string getObjective()
        {
            return objective;
        }

        public int getReward()
        {
            return reward;
        }
    }
}
