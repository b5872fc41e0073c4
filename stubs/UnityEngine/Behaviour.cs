// Stand-in for the engine's scripting base classes (Behaviour, MonoBehaviour) and coroutine yields.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		[NonSerialized] internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				Engine.EnabledChanged(this);
			}
		}

	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_Awoken;
		[NonSerialized] internal bool m_Started;
		[NonSerialized] internal bool m_StartQueued;
		/// <summary>
		/// Kept but never read: nothing here calls OnGUI, whereas Unity calls it for GUI events and
		/// skips the layout pass when this is false.
		/// </summary>
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { NextFrame, Seconds, FixedUpdate, EndOfFrame, Routine }
		internal IEnumerator m_Routine;
		internal MonoBehaviour m_Owner;
		internal bool m_Finished;
		internal Wait m_Wait;
		internal float m_ResumeTime;
		internal int m_StepFrame;
		internal int m_StepPhase;
		internal List<Coroutine> m_Waiters = new List<Coroutine>();
	}
}
