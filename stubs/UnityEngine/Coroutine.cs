// Stand-in for Unity's coroutine scheduler and its yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;

		public WaitForSeconds(float seconds)
		{
			mSeconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		static List<Coroutine> sAll = new List<Coroutine>();
		static bool sInEndOfFrame;

		MonoBehaviour mOwner;
		IEnumerator mRoutine;
		string mName;
		object mWait;
		float mUntil;
		int mFrame;
		bool mWaitSetAtEnd, mRunning;
		internal bool mDone;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { mOwner = owner, mRoutine = routine, mName = name };
			sAll.Add(c);
			c.Step();
			return c;
		}

		internal static void Stop(MonoBehaviour owner, string name, IEnumerator routine = null)
		{
			foreach (Coroutine c in sAll)
			{
				if ((owner == null || (object)c.mOwner == owner) && (name == null || c.mName == name) && (routine == null || c.mRoutine == routine))
					c.mDone = true;
			}
		}

		void Step()
		{
			while (!mDone && !mRunning)
			{
				bool more;
				mRunning = true;
				try
				{
					more = mRoutine.MoveNext();
				}
				catch (Exception e)
				{
					Engine.LogException(e);
					more = false;
				}
				mRunning = false;
				if (mDone)
					return;
				if (!more)
				{
					mDone = true;
					foreach (Coroutine waiter in sAll.ToArray())
					{
						if (waiter.mWait == this)
							waiter.Step();
					}
					return;
				}
				mWait = mRoutine.Current;
				mFrame = Time.frameCount;
				mWaitSetAtEnd = sInEndOfFrame;
				WaitForSeconds seconds = mWait as WaitForSeconds;
				if (seconds != null)
					mUntil = Time.time + seconds.mSeconds;
				Coroutine sub = mWait as Coroutine;
				if (sub == null || !sub.mDone)
					return;
			}
		}

		bool Ready(bool endOfFrame)
		{
			if (mWait is WaitForEndOfFrame)
				return endOfFrame && (mFrame < Time.frameCount || !mWaitSetAtEnd);
			if (endOfFrame)
				return false;
			if (mWait is Coroutine)
				return ((Coroutine)mWait).mDone;
			if (mWait is WWW)
				return ((WWW)mWait).isDone;
			return mFrame < Time.frameCount && (!(mWait is WaitForSeconds) || Time.time >= mUntil);
		}

		internal static void ResumeAll(bool endOfFrame)
		{
			sInEndOfFrame = endOfFrame;
			foreach (Coroutine c in sAll.ToArray())
			{
				if (!c.mDone && !c.mRunning && c.Ready(endOfFrame))
					c.Step();
			}
			sInEndOfFrame = false;
			sAll.RemoveAll(c => c.mDone);
		}
	}
}
