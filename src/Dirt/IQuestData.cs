/*
 * Quest progress: type, start and finish times, current out of total steps, and a case given as
 * the reward.
 */
using System;

namespace Vellatix.Dirt
{
    public interface IQuestData
    {
        QuestTypeInfo questType { get; }

        DateTime startedAt { get; }
        DateTime finishedAt { get; }

        int totalSteps { get; }
        int currentSteps { get; }

        GameCaseInfo reward { get; }
    }
}
