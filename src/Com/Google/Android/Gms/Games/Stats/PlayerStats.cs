/*
 * Player statistics read through getters: session count, average length and percentile, days since
 * last play, purchase count, and churn and spending estimates.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats {
        // Methods
        float getAverageSessionLength();
        float getChurnProbability();
        int getDaysSinceLastPlayed();
        int getNumberOfPurchases();
        int getNumberOfSessions();
        float getSessionPercentile();
        float getSpendPercentile();
        float getSpendProbability();
        float getHighSpenderProbability();
        float getTotalSpendNext28Days();
    }
}
