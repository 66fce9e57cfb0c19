// Stand-in for DOTween (DG.Tweening): the base of tweeners and sequences. It keeps the delay, the
// loops, the ease and the callbacks, and moves through its time as DOTween does: OnStart when it
// first plays, OnStepComplete at the end of each loop, OnComplete once when the last loop ends
// (infinite loops never complete), then it is killed when autoKill is set.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal object target;
		internal string id;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease ease = Ease.OutQuad;
		internal bool autoKill = true;
		internal bool isRelative;
		internal TweenCallback onStart, onStepComplete, onComplete, onKill;

		internal bool active = true, isPlaying = true, isComplete, startupDone, playedOnce;
		internal float elapsedDelay, elapsed;
		internal int completedLoops;
		internal Sequence parent;

		internal Tween() { TweenManager.Add(this); }

		/// <summary>Length of one loop.</summary>
		internal abstract float Duration { get; }
		internal float FullDuration { get { return Duration * Math.Max(loops, 1); } }

		/// <summary>Captures the start values (tweeners) the first time the tween moves.</summary>
		internal virtual void Startup() { startupDone = true; }
		/// <summary>Shows the tween at position (0..Duration) of the given loop.</summary>
		internal abstract void ApplyPosition(float position, int loop);

		internal void Advance(float dt)
		{
			if (elapsedDelay < delay)
			{
				elapsedDelay += dt;
				if (elapsedDelay < delay) return;
				dt = elapsedDelay - delay;
				elapsedDelay = delay;
			}
			Goto(elapsed + dt, true);
		}

		/// <summary>Moves to the time "to" (after the delay, over all loops), firing the callbacks passed.</summary>
		internal void Goto(float to, bool update)
		{
			if (!startupDone) Startup();
			if (update && !playedOnce)
			{
				playedOnce = true;
				TweenManager.Invoke(onStart);
				if (!active) return;
			}
			float dur = Duration;
			bool complete = loops >= 0 && to >= dur * Math.Max(loops, 1);
			if (complete) to = dur * Math.Max(loops, 1);
			int done = complete ? Math.Max(loops, 1) : (dur > 0 ? (int)(to / dur) : 0);
			while (completedLoops < done)
			{
				ApplyPosition(dur, completedLoops);
				completedLoops++;
				TweenManager.Invoke(onStepComplete);
				if (!active) return;
			}
			elapsed = to;
			if (!complete)
			{
				ApplyPosition(to - done * dur, done);
				return;
			}
			isComplete = true;
			isPlaying = false;
			TweenManager.Invoke(onComplete);
			if (autoKill && parent == null && active) Kill();
		}

		/// <summary>Back to the start, paused; the start values are captured first if they were not.</summary>
		internal virtual void Rewind(bool includeDelay)
		{
			isPlaying = false;
			isComplete = false;
			if (includeDelay) elapsedDelay = 0;
			if (!startupDone) Startup();
			elapsed = 0;
			completedLoops = 0;
			ApplyPosition(0, 0);
		}

		internal void Complete()
		{
			if (!active || isComplete || loops < 0) return;
			elapsedDelay = delay;
			Goto(FullDuration, false);
		}

		internal void Pause() { isPlaying = false; }

		/// <summary>Kills the tween; with complete, it first jumps to its end (firing OnComplete).</summary>
		public void Kill(bool complete = false)
		{
			if (!active) return;
			if (complete)
			{
				Complete();
				if (!active) return;
			}
			active = false;
			isPlaying = false;
			TweenManager.tweens.Remove(this);
			OnKilled();
			TweenManager.Invoke(onKill);
		}

		internal virtual void OnKilled() { }

		/// <summary>Rewinds (with its delay when includeDelay) and plays from the start.</summary>
		public void Restart(bool includeDelay = true)
		{
			if (!active) return;
			Rewind(includeDelay);
			isPlaying = true;
		}

		public Tween Play()
		{
			if (active && !isComplete) isPlaying = true;
			return this;
		}

		public void PlayForward() { Play(); }
	}
}
