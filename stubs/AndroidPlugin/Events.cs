// Plain stand-in for the Android plugin's common parts: Singletone, its events and the reset between tests.
using System;
using System.Collections.Generic;
using System.Linq;

public class Singletone<T> where T : new()
{
	static T created;
	static Singletone() { AndroidPlugin.resets.Add(() => created = default(T)); }
	public static T instance { get { if (created == null) created = new T(); return created; } }
	public static bool IsDestroyed { get { return created == null; } }
}

public class CEvent
{
	public string name;
	public object data;
}

public class GooglePlayResult
{
	public bool isSuccess;
	public string message = "";
}

public class EventDispatcher
{
	List<KeyValuePair<string, Delegate>> listeners = new List<KeyValuePair<string, Delegate>>();

	public void addEventListener(string eventName, Action handler) { listeners.Add(new KeyValuePair<string, Delegate>(eventName, handler)); }
	public void addEventListener(string eventName, Action<CEvent> handler) { listeners.Add(new KeyValuePair<string, Delegate>(eventName, handler)); }
	public void removeEventListener(string eventName, Action handler) { Remove(eventName, handler); }
	public void removeEventListener(string eventName, Action<CEvent> handler) { Remove(eventName, handler); }

	void Remove(string eventName, Delegate handler)
	{
		int i = listeners.FindIndex(l => l.Key == eventName && l.Value.Equals(handler));
		if (i >= 0) listeners.RemoveAt(i);
	}

	public void dispatch(string eventName, object data = null)
	{
		CEvent e = new CEvent { name = eventName, data = data };
		foreach (Delegate d in listeners.Where(l => l.Key == eventName).Select(l => l.Value).ToArray())
		{
			if (d is Action) ((Action)d)();
			else ((Action<CEvent>)d)(e);
		}
	}
}

public static class AndroidPlugin
{
	internal static List<Action> resets = new List<Action>();

	/// <summary>Clears every stand-in's state, as a new run of the app would find it.</summary>
	public static void Reset()
	{
		foreach (Action reset in resets) reset();
		GooglePlayConnection.state = GPConnectionState.STATE_DISCONNECTED;
		GooglePlayConnection.refuseSignIn = false;
		GooglePaymentManager.isInited = false;
		GooglePaymentManager.failInit = false;
	}
}
