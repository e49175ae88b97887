// Stand-in for NGUI (Tasharen's UI kit for Unity): only the members the game calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A callback held in a list (a button's onClick, a tween's onFinished): either a delegate, or a
/// target and the name of its method, as the inspector wires it.
/// </summary>
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	/// <summary>An argument wired in the inspector: the named field or property of an object, read when the callback runs.</summary>
	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		public string field;

		public object value
		{
			get
			{
				Type type = obj.GetType();
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				PropertyInfo property = type.GetProperty(this.field, flags);
				return property != null ? property.GetValue(obj) : type.GetField(this.field, flags).GetValue(obj);
			}
		}
	}

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] Parameter[] mParameters;

	/// <summary>Removed from its list after it runs once.</summary>
	public bool oneShot = false;

	Callback mCachedCallback;

	public EventDelegate() { }

	public EventDelegate(Callback call)
	{
		mCachedCallback = call;
		if (call != null)
		{
			mTarget = call.Target as MonoBehaviour;
			mMethodName = call.Method.Name;
		}
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public bool isValid
	{
		get { return mCachedCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); }
	}

	public bool Execute()
	{
		if (mParameters != null && mParameters.Length > 0 && mTarget != null)
		{
			MethodInfo withArgs = mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (withArgs == null)
			{
				return false;
			}
			withArgs.Invoke(mTarget, Array.ConvertAll(mParameters, p => p.value));
			return true;
		}
		if (mCachedCallback == null && mTarget != null && !string.IsNullOrEmpty(mMethodName))
		{
			MethodInfo method = mTarget.GetType().GetMethod(mMethodName,
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (method != null)
			{
				mCachedCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, method);
			}
		}
		if (mCachedCallback == null)
		{
			return false;
		}
		mCachedCallback();
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return !isValid;
		}
		Callback callback = obj as Callback;
		if (callback != null)
		{
			return callback.Equals(mCachedCallback)
				|| (mTarget != null && mTarget == callback.Target as MonoBehaviour && mMethodName == callback.Method.Name);
		}
		EventDelegate del = obj as EventDelegate;
		if (del != null)
		{
			if (mCachedCallback != null && mCachedCallback.Equals(del.mCachedCallback))
			{
				return true;
			}
			return mTarget != null && mTarget == del.mTarget && mMethodName == del.mMethodName;
		}
		return false;
	}

	public override int GetHashCode()
	{
		return mMethodName == null ? 0 : mMethodName.GetHashCode();
	}

	/// <summary>
	/// Runs each delegate in order; one-shot ones leave the list, and a delegate may change the list
	/// while it runs.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count)
				{
					break;
				}
				if (list[i] != del)
				{
					continue;
				}
				if (del.oneShot)
				{
					list.RemoveAt(i);
					continue;
				}
			}
			++i;
		}
	}

	public static bool IsValid(List<EventDelegate> list)
	{
		if (list != null)
		{
			foreach (EventDelegate del in list)
			{
				if (del != null && del.isValid)
				{
					return true;
				}
			}
		}
		return false;
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
		{
			return null;
		}
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list != null)
		{
			list.Clear();
			list.Add(del);
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	/// <summary>
	/// A callback already in the list is not added again; the one there is returned.
	/// </summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null)
		{
			Debug.LogWarning("Attempting to add a callback to a list that's null");
			return null;
		}
		foreach (EventDelegate del in list)
		{
			if (del != null && del.Equals(callback))
			{
				return del;
			}
		}
		EventDelegate ed = new EventDelegate(callback);
		ed.oneShot = oneShot;
		list.Add(ed);
		return ed;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null)
		{
			return;
		}
		foreach (EventDelegate del in list)
		{
			if (del != null && del.Equals(ev))
			{
				return;
			}
		}
		ev.oneShot = oneShot;
		list.Add(ev);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list != null)
		{
			for (int i = 0; i < list.Count; ++i)
			{
				if (list[i] != null && list[i].Equals(callback))
				{
					list.RemoveAt(i);
					return true;
				}
			}
		}
		return false;
	}

	public static bool Remove(List<EventDelegate> list, EventDelegate ev)
	{
		if (list != null)
		{
			for (int i = 0; i < list.Count; ++i)
			{
				if (list[i] != null && list[i].Equals(ev))
				{
					list.RemoveAt(i);
					return true;
				}
			}
		}
		return false;
	}
}
