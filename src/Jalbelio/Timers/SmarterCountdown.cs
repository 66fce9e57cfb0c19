using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using Jalbelio.Base;

namespace Jalbelio.Timers
{
	/// <summary>
	/// Counts countToSeconds down to zero on the engine's unscaled clock. StepChanged fires each time the
	/// whole seconds left change, StatusChanged on every change of status; Finished comes once zero is
	/// reached. The count runs as a coroutine on MHModel.mono.
	/// </summary>
	public class SmarterCountdown
	{
		public enum Status
		{
			Stopped,
			Started,
			Paused,
			Finished
		}

		public class StepEvent : UnityEvent<SmarterCountdown>
		{
		}

		public class StatusEvent : UnityEvent<Status>
		{
		}

		public string name;
		public int countToSeconds;
		/// <summary>
		/// How many periods (days, hours, minutes, seconds) GetCurrentStepAsText shows, from the largest
		/// one that is not zero.
		/// </summary>
		public int periodsDisplayCount = 2;

		public StepEvent StepChanged = new StepEvent();
		public StatusEvent StatusChanged = new StatusEvent();

		public Status CurrentStatus { get; private set; }

		private float remaining;
		private Coroutine routine;

		public SmarterCountdown(string name)
		{
			this.name = name;
		}

		public void StartCount()
		{
			Halt();
			remaining = countToSeconds;
			Run();
		}

		public void StopCount()
		{
			Halt();
			SetStatus(Status.Stopped);
		}

		public void PauseCount()
		{
			if (CurrentStatus != Status.Started)
			{
				return;
			}
			Halt();
			SetStatus(Status.Paused);
		}

		public void ResumeCount()
		{
			if (CurrentStatus != Status.Paused)
			{
				return;
			}
			Run();
		}

		/// <summary>
		/// The whole seconds left, rounded up.
		/// </summary>
		public int GetCurrentStep()
		{
			return Mathf.Max(0, Mathf.CeilToInt(remaining));
		}

		/// <summary>
		/// The time left in words, e.g. "2 hours 5 min", or "2h 5m" with shortNames.
		/// </summary>
		public string GetCurrentStepAsText(bool shortNames)
		{
			int seconds = GetCurrentStep();
			int[] amounts = { seconds / 86400, seconds / 3600 % 24, seconds / 60 % 60, seconds % 60 };
			string[] keys = { "TIMER_DAYS", "TIMER_HOURS", "TIMER_MINUTES", "TIMER_SECONDS" };

			int first = 0;
			while (first < amounts.Length - 1 && amounts[first] == 0)
			{
				first++;
			}

			List<string> periods = new List<string>();
			for (int i = first; i < amounts.Length && i < first + periodsDisplayCount; i++)
			{
				periods.Add(Language.Get(keys[i] + (shortNames ? "_SHORT" : ""), new Dictionary<string, string>() { { "count", amounts[i].ToString() } }));
			}
			return string.Join(" ", periods);
		}

		/// <summary>
		/// The time left as a clock: H, M and S in format stand for hours, minutes and seconds. The
		/// first one takes all the time above it and is not padded, the others have two digits;
		/// "M:S" gives e.g. "2:05".
		/// </summary>
		public string GetCurrentStepAsClock(string format)
		{
			int seconds = GetCurrentStep();
			int hours = format.Contains("H") ? seconds / 3600 : 0;
			seconds -= hours * 3600;
			int minutes = format.Contains("M") ? seconds / 60 : 0;
			seconds -= minutes * 60;

			StringBuilder clock = new StringBuilder();
			foreach (char c in format)
			{
				int value = c == 'H' ? hours : c == 'M' ? minutes : c == 'S' ? seconds : -1;
				if (value < 0)
				{
					clock.Append(c);
				}
				else
				{
					clock.Append(clock.Length == 0 ? value.ToString() : value.ToString("00"));
				}
			}
			return clock.ToString();
		}

		public override string ToString()
		{
			return name + " " + CurrentStatus + " " + GetCurrentStep() + "s";
		}

		private void Run()
		{
			SetStatus(Status.Started);
			routine = MHModel.mono.StartCoroutine(Count());
		}

		private void Halt()
		{
			if (routine != null)
			{
				MHModel.mono.StopCoroutine(routine);
				routine = null;
			}
		}

		private IEnumerator Count()
		{
			while (remaining > 0f)
			{
				yield return null;
				int step = GetCurrentStep();
				remaining -= Time.unscaledDeltaTime;
				if (GetCurrentStep() != step)
				{
					StepChanged.Invoke(this);
				}
			}
			routine = null;
			remaining = 0;
			SetStatus(Status.Finished);
		}

		private void SetStatus(Status status)
		{
			if (CurrentStatus == status)
			{
				return;
			}
			CurrentStatus = status;
			StatusChanged.Invoke(status);
		}
	}
}
