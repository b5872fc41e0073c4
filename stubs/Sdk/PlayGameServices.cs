// Stand-in for Prime31's Google Play Game Services plug-in (PlayGameServices, GPGManager and the
// quest/event data): nobody is signed in (isSignedIn() is false) and no event or quest ever arrives
// by itself; loadAllEvents() only logs.
// Tests raise the two quest events the jobs answer with GPGManager.Raise*.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31 {
	public static class PlayGameServices {
		public static bool isSignedIn() { return false; }

		public static void loadAllEvents() { Debug.Log("PlayGameServices: loadAllEvents"); }
	}

	public static class GPGManager {
		public static event Action<List<GPGEvent>> allEventsLoadedEvent;
		public static event Action<GPGQuest> questListLauncherAcceptedQuestEvent;
		public static event Action<GPGQuest> questCompletedEvent;
		public static event Action<GPGQuestMilestone> questClaimedRewardsForQuestMilestoneEvent;

		// Test hooks.
		public static void RaiseQuestListLauncherAcceptedQuest(GPGQuest quest) { questListLauncherAcceptedQuestEvent?.Invoke(quest); }
		public static void RaiseQuestClaimedRewardsForQuestMilestone(GPGQuestMilestone milestone) { questClaimedRewardsForQuestMilestoneEvent?.Invoke(milestone); }
	}

	public class GPGEvent {
		public string eventId;
		public string name;
		public long count;
	}

	public class GPGQuest {
		public string questId;
		public string name;
		public GPGQuestMilestone currentMilestone;
	}

	public class GPGQuestMilestone {
		// The reward as text; the game reads a gold amount from it with Convert.ToInt32.
		public string rewardData;
	}
}
