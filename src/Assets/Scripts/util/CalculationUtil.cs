using System;
using DuloGames.UI;

namespace Assets.Scripts.util
{
    /// <summary>
    /// Small game formulas: random rolls, checkpoints, damage reduction and rank-up prices.
    /// </summary>
    public static class CalculationUtil
    {
        /// <summary>
        /// Random int from min up to but not including max, so it can index an array of length max.
        /// </summary>
        public static int GetRandomInt(int min, int max)
        {
            return UnityEngine.Random.Range(min, max);
        }

        /// <summary>
        /// The last multiple of ten at or below level, e.g. 37 gives 30.
        /// </summary>
        public static int RoundDown(int level)
        {
            return level - (level % 10);
        }

        /// <summary>
        /// Each point of resistance left after penetration cuts damage by a diminishing amount:
        /// 100 resistance halves it, 300 leaves a quarter. No resistance gives the damage back.
        /// </summary>
        public static float CalculateDamageAfterReduction(float resistance, float penetration, float damage)
        {
            float effective = Math.Max(0f, resistance - penetration);
            return damage * 100f / (100f + effective);
        }

        /// <summary>
        /// Copper price of the next rank: 50 * (Rank + 1)^2, so 50, 200, 450, 800...
        /// </summary>
        public static double GetRankUpCost(UISpellInfo spell)
        {
            double next = spell.Rank + 1;
            return 50 * next * next;
        }
    }
}
