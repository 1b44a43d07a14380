/*
 * Static settings stored in PlayerPrefs: accumulated score, first start, last played time and
 * tutorial flags. Every write of AccumulatedScore also spreads the score over seven fixed-size
 * level buckets. It updates the shared AccumulatedScoreData with the number of full buckets and
 * the overall progress. Call Refresh once before reading GetAccumulatedScoreData, because the
 * summary is only computed by the setter.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class TransportersSettings
{
    public static void Refresh()
    {
        // Reading and writing back the stored value runs UpdateBuckets, so the bucket data matches
        // the saved score.
        AccumulatedScore = AccumulatedScore;
    }

    public static int AccumulatedScore
    {
        get
        {
            return PlayerPrefs.GetInt("AccumulatedScore", 0);
        }
        set
        {
            PlayerPrefs.SetInt("AccumulatedScore", value);
            UpdateBuckets(value);
        }
    }

    /// <summary>
    /// Capacities total 3,000,000; a score above that fills every bucket, and the rest is not
    /// counted.
    /// </summary>
    static private AccumulatedScoreBucket[] buckets = new AccumulatedScoreBucket[]
    {
        new AccumulatedScoreBucket() { size = 100000 },
        new AccumulatedScoreBucket() { size = 400000 },
        new AccumulatedScoreBucket() { size = 500000 },
        new AccumulatedScoreBucket() { size = 500000 },
        new AccumulatedScoreBucket() { size = 500000 },
        new AccumulatedScoreBucket() { size = 500000 },
        new AccumulatedScoreBucket() { size = 500000 }
    };

    private static AccumulatedScoreData _accumulatedScoreData = new AccumulatedScoreData();

    private static void UpdateBuckets(float pScore)
    {
        _accumulatedScoreData.completed = 0;
        float partialProgress = 0;

        for (int i = 0; i < buckets.Length; i++)
        {
            var bucket = buckets[i];

            /// if score is 0, clear out all the levels
            if (pScore == 0)
            {
                bucket.score = 0;
            }
            /// if the score represents or exceeds this level
            else if (pScore >= bucket.size)
            {
                /// subtract the level from the score
                pScore -= bucket.size;
                /// set the level's score to full
                bucket.score = bucket.size;

                // A score exactly on a boundary, such as 100000, fills bucket 0 and leaves 0 for
                // the rest, giving progress 1/7.
                _accumulatedScoreData.completed++;
            }
            /// this level is partially slated as remaining score
            else
            {
                /// set the level's score, even if it's 0
                bucket.score = pScore;
                /// clear the remaining score
                pScore = 0;
                /// this bucket is progress
                partialProgress = bucket.score / bucket.size;
            }

            bucket.progress = bucket.score / bucket.size;
        }

        float segment = 1f / buckets.Length;
        // Each bucket counts for an equal 1/7 whatever its size. Example: 250000 fills bucket 0,
        // puts 150000 into bucket 1 (partial 0.375) and clears the rest, so progress = 1/7 +
        // 0.375/7 ≈ 0.196.
        _accumulatedScoreData.progress = (segment * _accumulatedScoreData.completed) + (partialProgress * segment);
    }

    public static AccumulatedScoreData GetAccumulatedScoreData()
    {
        // Returns the same shared object each time; later score writes change it in place.
        return _accumulatedScoreData;
    }

    public static bool InitialStart
    {
        get
        {
            // Stored as 1 or 0. InitialStart and ShowTutorial default to true when no value is
            // stored; ShowExtraTutorial defaults to false.
            return PlayerPrefs.GetInt("InitialStart", 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("InitialStart", (value ? 1 : 0));
        }
    }

    public static string LastTimePlayed
    {
        get
        {
            return PlayerPrefs.GetString("LastTimePlayed", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("LastTimePlayed", value);
        }
    }

    public static bool ShowTutorial
    {
        get
        {
            return PlayerPrefs.GetInt("ShowTutorial", 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("ShowTutorial", (value ? 1 : 0));
        }
    }

    public static bool ShowExtraTutorial
    {
        get
        {
            return PlayerPrefs.GetInt("ShowExtraTutorial", 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("ShowExtraTutorial", (value ? 1 : 0));
        }
    }
}
