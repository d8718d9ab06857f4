// Stand-in for Unity's Animation, AnimationState, AnimationClip, Animator and ParticleSystem: they keep time, nothing moves.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		// seconds; a blank clip is empty
		internal float m_Length = 0;

		public float length { get { return m_Length; } }
	}

	public class AnimationState
	{
		internal AnimationClip m_Clip;
		internal string m_Name;
		internal bool m_Playing;
		float m_Time, m_Speed = 1, m_Stamp;

		public string name { get { return m_Name; } }
		public float length { get { return m_Clip != null ? m_Clip.length : 0; } }

		// while playing, time runs on with the game's time times speed
		public float time
		{
			get { return m_Playing ? m_Time + (Time.time - m_Stamp) * m_Speed : m_Time; }
			set { m_Time = value; m_Stamp = Time.time; }
		}

		public float speed
		{
			get { return m_Speed; }
			set { m_Time = time; m_Stamp = Time.time; m_Speed = value; }
		}

		internal bool Finished
		{
			get { float t = time; return t < 0 || t > length; }
		}

		internal void Run()
		{
			if (!m_Playing && Finished) m_Time = m_Speed < 0 ? length : 0;
			m_Stamp = Time.time;
			m_Playing = true;
		}

		internal AnimationState Copy()
		{
			return (AnimationState)MemberwiseClone();
		}

		internal void Halt()
		{
			m_Playing = false;
			m_Time = 0;
		}
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		List<AnimationState> m_States = new List<AnimationState>();
		int m_Owner;

		// a copy made by Instantiate gets its own states
		List<AnimationState> states
		{
			get
			{
				if (m_Owner != GetInstanceID())
				{
					List<AnimationState> l = new List<AnimationState>();
					foreach (AnimationState s in m_States)
						l.Add(s.Copy());
					m_States = l;
					m_Owner = GetInstanceID();
				}
				return m_States;
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.m_Name == name) return s;
				return null;
			}
		}

		// a clip plays once: it stops when its time leaves 0..length
		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.m_Playing && !s.Finished) return true;
				return false;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			if (s == null)
			{
				s = new AnimationState();
				s.m_Name = newName;
				states.Add(s);
			}
			s.m_Clip = clip;
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s != null ? s.m_Clip : null;
		}

		public bool Play()
		{
			if (clip == null) return false;
			AnimationState s = this[clip.name];
			if (s == null)
			{
				AddClip(clip, clip.name);
				s = this[clip.name];
			}
			foreach (AnimationState o in states)
				if (o != s) o.Halt();
			s.Run();
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in states)
				s.Halt();
		}
	}

	public class Animator : Behaviour
	{
		// no controller is loaded, so a trigger changes nothing
		public void SetTrigger(string name)
		{
		}
	}

	public class ParticleSystem : Component
	{
		public void Play()
		{
		}
	}
}
