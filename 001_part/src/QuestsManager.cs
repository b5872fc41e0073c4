/*
 * Keeps one persistent manager that listens to Google Play Games event and quest callbacks while
 * the player is signed in. Initialize loads all events and attaches the handlers, while Deactivate
 * or a failed sign-in check detaches them. A flag keeps handlers from being added or removed
 * twice. Claiming a milestone adds its reward to the profile's gold and shows a localized popup,
 * and accepting a quest shows a popup with no value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class QuestsManager : MonoBehaviour {

	#region "Attributes"
	[HideInInspector] public static QuestsManager instance;

	bool debug;
	bool eventsListenerAdded;
	#endregion

	#region "Monobehaviour native methods"
	/// <summary>
	/// Only the first instance survives scene loads, and later copies destroy their own game
	/// object.
	/// </summary>
	void Awake() {

		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);

			debug = false;
			eventsListenerAdded = false;

		} else if (instance != this) {
			Destroy(gameObject);
		}
		
	}
	#endregion

	#region "Main methods"
	public void Initialize() {

		if(debug) {
			print (" === QuestManager Initialized === ");
		}
		
		// When signed out, the handlers are detached so subscriptions from an earlier session stop
		// firing.
		if(!PlayGameServices.isSignedIn()) {
			RemoveEventListener();
			return;
		}
		
		PlayGameServices.loadAllEvents();
		AddEventListener();
	}
	public void Deactivate() {

		if(debug) {
			print (" === QuestManager Deactivated === ");
		}

		RemoveEventListener();
	}
	
	void allEventsLoadedEvent(List<GPGEvent> events) {
		var eventCount = events.Count;
		var message = string.Empty;
		for(var i = 0; i < eventCount; i++) {
			var gpgEvent = events[i];
			message += "  |_" + gpgEvent.name + " " + gpgEvent.eventId + " " + gpgEvent.count + "\n";
		}
		if(debug) {
			print("event: allEventsLoadedEvent " + eventCount + "\n" + message);
		}
	}
	
	void HandlequestClaimedRewardsForQuestMilestoneEvent(GPGQuestMilestone milestone) {

		// The reward data must convert to an integer, or Convert.ToInt32 throws before any gold is
		// added.
		var reward = Convert.ToInt32(milestone.rewardData);
		Profile.AddGold(reward);
		if(debug) {
			print("event: claimed reward: \n" + 
			      "    |_Gold Reward: " + reward);
		}
		
		Popup("STR_QUEST_COMPLETE", reward);
	}
	
	void HandlequestCompletedEvent(GPGQuest quest) {
		var rewardData = quest.currentMilestone.rewardData;
		if(debug) {
			print("event: completed quest:\n" + 
			      "    |_" + quest.name + " " + quest.questId + "\n" + 
			      "    |_Reward: " + rewardData);
		}
	}

	void acceptedQuestEvent(GPGQuest quest) {
		if(debug) {
			print("event: aceepted quest:\n" + 
			      "    |_" + quest.name + " " + quest.questId);
		}

		Popup("STR_QUEST_ACCEPT", 0);
	}
	
	public void Popup(string text, int value) {
		var loc = Localization.instance;
		var popup = PopUpManager.GetInstance();
		var shownText = string.Empty;
		
		// A value of 0 shows the plain localized text; any other value, such as 50, is formatted
		// into it.
		if(value != 0) {
			shownText = string.Format(loc.Get(text), value);
		}
		else {
			shownText = loc.Get(text);
		}
		
		popup.Show(string.Empty, shownText, PopUpManager.PopUpButtons.OK, null, null, 0.0f);
	}
	
	public void AddEventListener() {

		// Without this guard, repeated Initialize calls would subscribe again and each event would
		// run its handler more than once.
		if(eventsListenerAdded) { return; }
		if(debug) { print ("    |_Quest Manager EventListeners added === "); }
		eventsListenerAdded = true;
		
		GPGManager.allEventsLoadedEvent += allEventsLoadedEvent;
		
		GPGManager.questListLauncherAcceptedQuestEvent += acceptedQuestEvent;
		GPGManager.questCompletedEvent += HandlequestCompletedEvent;
		GPGManager.questClaimedRewardsForQuestMilestoneEvent += HandlequestClaimedRewardsForQuestMilestoneEvent;
	}
	
	public void RemoveEventListener() {
		
		// Removal is skipped when nothing was added, keeping the flag and the subscriptions in
		// step.
		if(!eventsListenerAdded) { return; }

		if(debug) { print("    |_Quest Manager EventListeners removed"); }

		eventsListenerAdded = false;
		GPGManager.allEventsLoadedEvent -= allEventsLoadedEvent;
		
		GPGManager.questListLauncherAcceptedQuestEvent -= acceptedQuestEvent;
		GPGManager.questCompletedEvent -= HandlequestCompletedEvent;
		GPGManager.questClaimedRewardsForQuestMilestoneEvent -= HandlequestClaimedRewardsForQuestMilestoneEvent;
	}
	
	#endregion
}
