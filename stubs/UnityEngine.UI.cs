// Stand-in for Unity's UI (UnityEngine.UI): labels, images and buttons that draw nothing; the host
// clicks a button through onClick.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text;
	}

	public class Image : Behaviour {
		public Sprite sprite;
	}

	public class Button : Behaviour {
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		// Listeners added at run time are not copied with the button.
		internal override void Copied () { onClick = new ButtonClickedEvent(); }

		public class ButtonClickedEvent {
			readonly List<Action> listeners = new List<Action>();
			public void AddListener (Action call) { listeners.Add(call); }
			public void Invoke () { foreach (var call in listeners.ToList()) call(); }
		}
	}
}
