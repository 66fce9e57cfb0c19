using Jalbelio.Base;
using AlraVex;
using System;
using System.Collections.Generic;
using UnityEngine;
using Jalbelio.Events;

namespace AlraVex
{
/// <summary>
/// Tuning for the computer opponent. Level bounds and modifiers come from AutoOpponentMHModule, and
/// the tables below are built-in presets chosen by name from remote configuration, falling back to
/// default_mobile.
/// </summary>
public class PlayerAILevelHelper : MHModel
{
    public float? fixedDelayHintStrategy;

    /// <summary>
    /// These stay -1 only until the constructor copies the configured bounds.
    /// </summary>
    protected int maxLevel = -1;
    protected int minLevel = -1;

    public PlayerAILevelHelper()
    {
        // Read once here, so later changes to the remote bounds do not affect this instance.
        minLevel = MHModel.GetMHModule<AutoOpponentMHModule>().min_level.AsInt;
        maxLevel = MHModel.GetMHModule<AutoOpponentMHModule>().max_level.AsInt;
	}

    /// <summary>
    /// min_move and max_move here are replaced by the level table in GetMinMaxTimingsHintStrategy,
    /// so only the other entries take effect.
    /// </summary>
    protected static Dictionary<string, Dictionary<string, float>> default_params = new Dictionary<string, Dictionary<string, float>>
    {
        { "default_mobile", new Dictionary<string, float>{
            {"min_move", 0.37f},
            {"max_move", 0.37f},

            {"min_start", 1f},
            {"max_start", 1f},

            {"extra_fake_operations", 75},
            {"min_stuck_seconds", 90}
        }}
    };

    /// <summary>
    /// Each level maps to a {min, max} move pair that shrinks as the level rises, from {2.59, 2.92}
    /// at level 1 to {0.28, 0.32} at level 50. Only levels 1 to 50 exist; any other level throws.
    /// </summary>
    protected static Dictionary<string, Dictionary<int, float[]>> level_timings = new Dictionary<string, Dictionary<int, float[]>>
    {
        { "default_mobile", new Dictionary<int, float[]>{
            {1, new float[]{2.59f, 2.92f}},
            {2, new float[]{2.47f, 2.79f}},
            {3, new float[]{2.36f, 2.66f}},
            {4, new float[]{2.26f, 2.54f}},
            {5, new float[]{2.15f, 2.43f}},
            {6, new float[]{2.06f, 2.32f}},
            {7, new float[]{1.96f, 2.22f}},
            {8, new float[]{1.88f, 2.12f}},
            {9, new float[]{1.8f, 2.02f}},
            {10, new float[]{1.71f, 1.93f}},
            {11, new float[]{1.64f, 1.84f}},
            {12, new float[]{1.56f, 1.76f}},
            {13, new float[]{1.49f, 1.69f}},
            {14, new float[]{1.43f, 1.61f}},
            {15, new float[]{1.36f, 1.54f}},
            {16, new float[]{1.3f, 1.46f}},
            {17, new float[]{1.24f, 1.4f}},
            {18, new float[]{1.18f, 1.34f}},
            {19, new float[]{1.13f, 1.27f}},
            {20, new float[]{1.08f, 1.22f}},
            {21, new float[]{1.03f, 1.17f}},
            {22, new float[]{0.99f, 1.11f}},
            {23, new float[]{0.94f, 1.06f}},
            {24, new float[]{0.9f, 1.02f}},
            {25, new float[]{0.86f, 0.98f}},
            {26, new float[]{0.83f, 0.93f}},
            {27, new float[]{0.79f, 0.89f}},
            {28, new float[]{0.75f, 0.85f}},
            {29, new float[]{0.71f, 0.81f}},
            {30, new float[]{0.69f, 0.77f}},
            {31, new float[]{0.66f, 0.74f}},
            {32, new float[]{0.63f, 0.71f}},
            {33, new float[]{0.6f, 0.68f}},
            {34, new float[]{0.57f, 0.65f}},
            {35, new float[]{0.55f, 0.61f}},
            {36, new float[]{0.52f, 0.58f}},
            {37, new float[]{0.5f, 0.56f}},
            {38, new float[]{0.48f, 0.54f}},
            {39, new float[]{0.46f, 0.52f}},
            {40, new float[]{0.44f, 0.5f}},
            {41, new float[]{0.42f, 0.48f}},
            {42, new float[]{0.4f, 0.46f}},
            {43, new float[]{0.39f, 0.43f}},
            {44, new float[]{0.37f, 0.41f}},
            {45, new float[]{0.35f, 0.39f}},
            {46, new float[]{0.33f, 0.37f}},
            {47, new float[]{0.31f, 0.35f}},
            {48, new float[]{0.3f, 0.34f}},
            {49, new float[]{0.29f, 0.33f}},
            {50, new float[]{0.28f, 0.32f}}
        }}
    };

    /// <summary>
    /// Array keys compare by reference, so a lookup with a new int[] never matches and callers have
    /// to enumerate the pairs. Nothing covers a difference below 5.
    /// GetChancesForScoreDifferenceToUseMagic hands this dictionary out as is, so a caller's edits
    /// persist.
    /// </summary>
    protected static Dictionary<string, Dictionary<int[], int>> chance_scores = new Dictionary<string, Dictionary<int[], int>>
    {
        { "default_mobile", new Dictionary<int[], int>{
            { new int[2]{5, 14}, 15},
            { new int[2]{15, 24}, 25},
            { new int[2]{25, Int32.MaxValue}, 35}
        }}
    };

    /// <summary>
    /// Only levels 1, 50 and 100 are keys, and a lookup by any other level finds nothing.
    /// </summary>
    protected static Dictionary<string, Dictionary<int, int>> chance_level = new Dictionary<string, Dictionary<int, int>>
    {
        { "default_mobile", new Dictionary<int, int>{
            {1, 0},
            {50, 100},
            {100, 140}
        }}
    };

    /// <summary>
    /// Clamps into [minLevel, maxLevel]; e.g. with 1 and 50, 0 gives 1 and 60 gives 50. If min
    /// exceeds max, the result is always maxLevel.
    /// </summary>
    public int SanitizeLevel(int newLevel)
    {
        return Mathf.Min(maxLevel, Mathf.Max(minLevel, newLevel));
    }

    public int GetDefaultLevel()
    {
        return MHModel.GetMHModule<AutoOpponentMHModule>().default_level.AsInt;
    }
    // Min Max of move timing based on hint strategy and current level
    public Dictionary<string, float> GetMinMaxTimingsHintStrategy(int level)
    {
        // Get Ai tuning name
        string currentAiTuning = MHModel.GetMHModule<AutoOpponentMHModule>().hint_strategy_default_params.AsString;

        // Handle missing Ai Tuning name case (avoid crash)
        if (!default_params.ContainsKey(currentAiTuning))
        {
            Debug.LogError("hint_strategy_default_params in build is not implemented " + currentAiTuning);
            currentAiTuning = "default_mobile";
        }

        // Get active Ai Tuning params
        Dictionary<string, float> parameters = new Dictionary<string, float>(default_params[currentAiTuning]);

        // Set level dependent parameters Move timing
        float[] minMax = GetMinMaxMoveByLevel(level);
        // Writes go to the copy made above, so the shared default_params preset is never changed.
        parameters["min_move"] = minMax[0];
        parameters["max_move"] = minMax[1];

        // Overwrite all timings with the fixed delay when it is set
        if (fixedDelayHintStrategy != null && fixedDelayHintStrategy >= 0)
        {
            Logger.Info("overwrite timings"+fixedDelayHintStrategy);
            // A null or negative fixed delay leaves the tuning alone; zero is applied and makes
            // both the start and move delays zero.
            parameters["max_start"] = parameters["min_start"] = parameters["max_move"] = parameters["min_move"] = fixedDelayHintStrategy.Value; 
        }

        // Return active Ai Tuning
        return parameters;
    }

    private float[] GetMinMaxMoveByLevel(int level)
    {
        // Get Ai timing tuning name
        string currentAiTuning = MHModel.GetMHModule<AutoOpponentMHModule>().hint_strategy_level_timings.AsString;

        // Handle missing Ai Tuning name case (avoid crash)
        if (!level_timings.ContainsKey(currentAiTuning))
        {
            Debug.LogError("hint_strategy_level_timings in build is not implemented " + currentAiTuning);
            currentAiTuning = "default_mobile";
        }

        // Make sure level exists in Ai timing
        if (!level_timings[currentAiTuning].ContainsKey(level))
        {
            // Levels outside 1 to 50 reach here, whatever the configured bounds are.
            throw new UnityException("Missing level move values for level " + level);
        }

        // Return array with [min, max] move values
        return level_timings[currentAiTuning][level];
    }

    // Number of magic an opponents has
    public int GetPlayerMagicCount()
    {
        return MHModel.GetMHModule<AutoOpponentMHModule>().hint_strategy_magic_quantity.AsInt;
    }

    // When do an opponents start checking the chance to use magic
    public int GetOperationsCountToUseMagic()
    {
        return MHModel.GetMHModule<AutoOpponentMHModule>().hint_strategy_magic_operations.AsInt;
    }

    // What is a chance to use magic depending on current score difference
    public Dictionary<int[], int> GetChancesForScoreDifferenceToUseMagic()
    {
        // Get magic usage chance score
        string currentMagicUsageChanceScore = MHModel.GetMHModule<AutoOpponentMHModule>().hint_strategy_chance_score.AsString;

        // Handle missing Ai magic usage chance score (avoid crash)
        if (!chance_scores.ContainsKey(currentMagicUsageChanceScore))
        {
            Debug.LogError("hint_strategy_chance_score in build is not implemented " + currentMagicUsageChanceScore);
            currentMagicUsageChanceScore = "default_mobile";
        }

        // Return current magic usage chance
        return chance_scores[currentMagicUsageChanceScore];
    }

    // What is a chance to use magic depending on current player level
    public Dictionary<int, int> GetChancesForLevelToUseMagic()
    {
        // Get magic usage chance level
        string currentMagicUsageChanceLevel = MHModel.GetMHModule<SinglePlayerHelperMHModule>().level_chance.AsString;

        // Handle missing player level in chance to use magic array (avoid crash)
        if (!chance_level.ContainsKey(currentMagicUsageChanceLevel))
        {
            Debug.LogError("level_chance in build is not implemented " + currentMagicUsageChanceLevel);
            currentMagicUsageChanceLevel = "default_mobile";
        }

        // Return current magic usage chance
        return chance_level[currentMagicUsageChanceLevel];
    }

    // What is a chance to use extra magic depending on current player level
    public List<int> GetChancesForLevelToUseExtraMagic()
    {
        // Get magic usage chance level
        string currentMagicUsageChanceLevel = MHModel.GetMHModule<SinglePlayerHelperMHModule>().extra_magic_level_chance.AsString;

        // Convert MH param to string array
        int[] chanceArray;
        try
        {
            // Empty entries are dropped, so "10,,20" gives [10, 20], and Int32.Parse accepts
            // spaces around numbers. An empty setting gives an empty list.
            string[] splitted = currentMagicUsageChanceLevel.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            chanceArray = new int[splitted.Length];

            for (int i = 0; i < splitted.Length; ++i)
            {
                chanceArray[i] = Int32.Parse(splitted[i]);
            }
        }
        catch (Exception e)
        {
            // A null setting or any non-integer entry lands here, and callers get null instead of
            // a list.
            Logger.Error("Could not parse {" + currentMagicUsageChanceLevel + "} as int array! " + e.Message);
            return null;
        }

        return new List<int>(chanceArray);
    }

	public static void UpdatePlayerRealLevelAtWon(Player player)
	{
		// The level is read before and after SetLevel. The event goes out only when the stored
		// level actually changed, and it carries the stored value rather than the sum.
		int oldLvl = player.GetLevel (trueLevel: false);

        int newLevel =  oldLvl + MHModel.GetMHModule<AutoOpponentMHModule>().win_modifier.AsInt;
		
		player.SetLevel (newLevel);
        newLevel = player.GetLevel(trueLevel: false);

        // In case nothing to update..
        if (newLevel == oldLvl)
            return;

		EventBus.Instance.Publish(new PlayerPropertiesChannel.AiLevelPropertyUpdate(newLevel));
        Logger.Info("PlayerPropertiesChannel: AiLevelPropertyUpdate = " + newLevel);
	}

	public static void UpdatePlayerRealLevelAtLose(Player player)
	{
        int oldLvl = player.GetLevel(trueLevel: false);

		int newLevel =  oldLvl + MHModel.GetMHModule<AutoOpponentMHModule>().lose_modifier.AsInt;

        player.SetLevel(newLevel);
        newLevel = player.GetLevel(trueLevel: false);

        // In case nothing to update..
        if (newLevel == oldLvl)
            return;

        EventBus.Instance.Publish(new PlayerPropertiesChannel.AiLevelPropertyUpdate(newLevel));
        Logger.Info("PlayerPropertiesChannel: AiLevelPropertyUpdate = " + newLevel);
	}

    public static void UpdatePlayerRealLevelAtLose_Divide(Player player)
    {
        int oldLvl = player.GetLevel(trueLevel: false);

        // This is float division followed by floor: level 10 with divide_by 1.5 gives 6.67, stored
        // as 6.
        int newLevel = Mathf.FloorToInt(oldLvl / MHModel.GetMHModule<AutoOpponentMHModule>().lose_modifier_divide_by.AsFloat);

        player.SetLevel(newLevel);
        newLevel = player.GetLevel(trueLevel: false);

        // In case nothing to update..
        if (newLevel == oldLvl)
            return;

        EventBus.Instance.Publish(new PlayerPropertiesChannel.AiLevelPropertyUpdate(newLevel));
        Logger.Info("PlayerPropertiesChannel: AiLevelPropertyUpdate = " + newLevel);
    }

	public static void UpdatePlayerRealLevelAtUseMagic(Player player)
	{
        int oldLvl = player.GetLevel(trueLevel: false);

        int newLevel =  oldLvl + MHModel.GetMHModule<AutoOpponentMHModule>().use_magic_modifier.AsInt;
		
		player.SetLevel (newLevel);
        newLevel = player.GetLevel(trueLevel: false);

        // In case nothing to update..
        if (newLevel == oldLvl)
            return;

		EventBus.Instance.Publish(new PlayerPropertiesChannel.AiLevelPropertyUpdate(newLevel));
        Logger.Info("PlayerPropertiesChannel: AiLevelPropertyUpdate = " + newLevel);
	}
}
}
