// Stand-in for Unity's UI package (UnityEngine.UI): a Button with its onClick event and an InputField's text.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent
		{
			readonly List<Action> calls = new List<Action> ();
			public void AddListener (Action call) { calls.Add (call); }
			public void Invoke () { foreach (Action a in calls.ToArray ()) a (); }
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent ();
	}

	public class InputField : MonoBehaviour
	{
		public string text = "";
	}
}
