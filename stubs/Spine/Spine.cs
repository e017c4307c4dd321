// Stand-in for the Spine runtime (namespace Spine, SkeletonAnimation, SkeletonDataAsset): no
// bones are drawn; what is real is the animation queue the scripts rely on. Each track plays one
// named animation; SetAnimation replaces it, AddAnimation queues after the last entry with a delay;
// End fires for an entry that is replaced or runs out, while GetCurrent still returns it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class Animation
	{
		internal string name;
		internal float duration;
		public Animation(string name, float duration) { this.name = name; this.duration = duration; }
		public string Name { get { return name; } }
		public float Duration { get { return duration; } }
	}

	public class TrackEntry
	{
		internal TrackEntry next;
		internal float delay, time;
		public Animation Animation { get; internal set; }
		public bool Loop { get; internal set; }
		public float Time { get { return time; } }
	}

	public class StartEndArgs : EventArgs
	{
		public StartEndArgs(int trackIndex) { TrackIndex = trackIndex; }
		public int TrackIndex { get; private set; }
	}

	public class AnimationState
	{
		readonly Func<string, float> lengthOf;
		readonly List<TrackEntry> tracks = new List<TrackEntry>();
		bool updating;
		public event EventHandler<StartEndArgs> End;

		public AnimationState(Func<string, float> lengthOf) { this.lengthOf = lengthOf; }

		public TrackEntry GetCurrent(int trackIndex) { return trackIndex < tracks.Count ? tracks[trackIndex] : null; }

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = NewEntry(animationName, loop);
			TrackEntry current = GetCurrent(trackIndex);
			if (current != null) current.next = null;
			SetCurrent(trackIndex, entry);
			return entry;
		}

		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry entry = NewEntry(animationName, loop);
			TrackEntry last = GetCurrent(trackIndex);
			if (last == null) { SetCurrent(trackIndex, entry); return entry; }
			while (last.next != null) last = last.next;
			if (delay <= 0) delay += last.Animation.duration;
			entry.delay = delay;
			last.next = entry;
			return entry;
		}

		public void ClearTracks() { tracks.Clear(); }

		public void Update(float delta)
		{
			if (updating) return;
			updating = true;
			try
			{
				for (int i = 0; i < tracks.Count; i++)
				{
					TrackEntry entry = tracks[i];
					if (entry == null) continue;
					entry.time += delta;
					if (entry.next != null && entry.time >= entry.next.delay)
					{
						entry.next.time = entry.time - entry.next.delay;
						SetCurrent(i, entry.next);
					}
					else if (entry.next == null && !entry.Loop && entry.time >= entry.Animation.duration)
					{
						FireEnd(i);
						if (GetCurrent(i) == entry) tracks[i] = null;
					}
				}
			}
			finally { updating = false; }
		}

		TrackEntry NewEntry(string animationName, bool loop)
		{
			return new TrackEntry { Animation = new Animation(animationName, lengthOf(animationName)), Loop = loop };
		}
		void SetCurrent(int trackIndex, TrackEntry entry)
		{
			while (tracks.Count <= trackIndex) tracks.Add(null);
			if (tracks[trackIndex] != null) FireEnd(trackIndex);
			while (tracks.Count <= trackIndex) tracks.Add(null);
			tracks[trackIndex] = entry;
		}
		void FireEnd(int trackIndex)
		{
			if (End != null) End(this, new StartEndArgs(trackIndex));
		}
	}

	public class Skeleton
	{
		public string SkinName { get; internal set; }
	}
	public class Skin { }
	public class AtlasPage { }
	public class Attachment { }
	public class Event { }
}

/// <summary>The skeleton's data: here only the length of each named animation.</summary>
public class SkeletonDataAsset : ScriptableObject
{
	/// <summary>Seconds an animation lasts where the scene gives no length.</summary>
	public const float PlaceholderLength = 1f;
	public readonly Dictionary<string, float> lengths = new Dictionary<string, float>();
	public SkeletonDataAsset(string name) { this.name = name; }
	internal float LengthOf(string animationName)
	{
		return lengths.TryGetValue(animationName, out float length) ? length : PlaceholderLength;
	}
}

/// <summary>Keeps one AnimationState for its life; Clear then Update (or Initialize) rebuilds the skeleton with initialSkinName and starts _animationName.</summary>
public class SkeletonAnimation : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	public string initialSkinName = "default";
	public string _animationName = "";
	public bool loop;
	public float timeScale = 1f;
	[NonSerialized] public Spine.AnimationState state;
	[NonSerialized] public Spine.Skeleton skeleton;
	[NonSerialized] bool valid;

	public SkeletonAnimation()
	{
		state = new Spine.AnimationState(n => skeletonDataAsset != null ? skeletonDataAsset.LengthOf(n) : SkeletonDataAsset.PlaceholderLength);
	}

	void Awake() { if (!valid) Initialize(); }
	public void Clear() { valid = false; }
	public void Initialize()
	{
		skeleton = new Spine.Skeleton { SkinName = initialSkinName };
		state.ClearTracks();
		if (!string.IsNullOrEmpty(_animationName)) state.SetAnimation(0, _animationName, loop);
		valid = true;
	}
	public void Update()
	{
		if (!valid) Initialize();
		state.Update(Time.deltaTime * timeScale);
	}
}
