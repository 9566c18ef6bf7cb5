/*
 * Shows an ON/OFF switch made of a knob, a label and a background. SetState applies a state at
 * once. Switch animates from the current value to the other one and fires the static SwitchedOn or
 * SwitchedOff event, which every listener receives no matter which toggle moved. In both states
 * the label sits at the position opposite the knob.
 */
using Telretor.Entities;
using UnityEngine;
using UnityEngine.UI;

namespace Telretor.Application.Entities {
	public class Toggle : Node {
		public Color ColorBlue;
		public Color ColorGreen;

		public bool value;
		public Node Text;
		public Node Background;
		public Node Toogle;

		[SerializeField]
		protected UnityEngine.Events.UnityEvent
			OnSwitchedOn;

		[SerializeField]
		protected UnityEngine.Events.UnityEvent
			OnSwitchedOff;
				
		public static event System.Action SwitchedOn;
		public static event System.Action SwitchedOff;

		public float SwitchDuration = 1f;

		/// <summary>
		/// Both default to -26, so the knob and label only move once the inspector sets different
		/// values.
		/// </summary>
		public float onXPosition = -26;
		public float offXPosition = -26;

		protected override void Awake() {
			base.Awake();
		}

		public void SetState(bool value) {
			this.value = value;
			if(value) {
				Background.SetColor(ColorGreen);
				Text.SetPosition(offXPosition, 0, 0);
				Text.GetComponent<UnityEngine.UI.Text>().text = "ON";
				Toogle.SetPosition(new Vector3(onXPosition, 0, 0));
			} else {
				Background.SetColor(ColorBlue);
				Text.SetPosition(onXPosition, 0, 0);
				Text.GetComponent<UnityEngine.UI.Text>().text = "OFF";
				Toogle.SetPosition(new Vector3(offXPosition, 0, 0));
			}
		}

		public void Switch() {
			if(value) {
				SwitchOff();
			} else {
				SwitchOn();
			}
			// The flip happens after SwitchOn or SwitchOff has run, so SwitchedOn and SwitchedOff
			// listeners still read the old value.
			value = !value;
		}

		void SwitchOn() {
			// With SwitchDuration 1, six scale steps of about 0.167 s make a 1 s bounce; the third
			// step passes the separate values 1.5, 0.6 and 1.
			Toogle.Sequence(
				Toogle.Scale(SwitchDuration / 6, 1.2f),
				Toogle.Scale(SwitchDuration / 6, 1f),
				Toogle.Scale(SwitchDuration / 6, 1.5f, 0.6f, 1f),
				Toogle.Scale(SwitchDuration / 6, 1f),
				Toogle.Scale(SwitchDuration / 6, 1.2f),
				Toogle.Scale(SwitchDuration / 6, 1f)
			);
			// Runs alongside the bounce: two delays of 1/6 hold the knob for about 0.333 s, then
			// it slides over 0.25 s.
			Toogle.Sequence(
				Toogle.Delay(SwitchDuration / 6),
				Toogle.Delay(SwitchDuration / 6),
				Toogle.Move(SwitchDuration / 4, onXPosition, 0, 0)
			);
			// The colour change starts together with the slide and takes a tenth of
			// SwitchDuration.
			Background.Sequence(
				Background.Delay(SwitchDuration / 3),
				Background.Color(SwitchDuration / 10, ColorGreen)
			);
			Text.Sequence(
				Text.Delay(SwitchDuration / 6),
				Text.Delay(SwitchDuration / 6),
				Text.Move(SwitchDuration / 4, offXPosition, 0, 0)
			);
			// The label text changes at once; only its position animates.
			Text.GetComponent<UnityEngine.UI.Text>().text = "ON";
			if(SwitchedOn != null)
				SwitchedOn();
		}

		void SwitchOff() {
			
			Toogle.Sequence(
				Toogle.Scale(SwitchDuration / 6, 1.2f),
				Toogle.Scale(SwitchDuration / 6, 1f),
				Toogle.Scale(SwitchDuration / 6, 1.5f, 0.6f, 1f),
				Toogle.Scale(SwitchDuration / 6, 1f),
				Toogle.Scale(SwitchDuration / 6, 1.2f),
				Toogle.Scale(SwitchDuration / 6, 1f)
			);
			Toogle.Sequence(
				Toogle.Delay(SwitchDuration / 6),
				Toogle.Delay(SwitchDuration / 6),
				Toogle.Move(SwitchDuration / 4, offXPosition, 0, 0)
			);
			Background.Sequence(
				Background.Delay(SwitchDuration / 3),
				Background.Color(SwitchDuration / 10, ColorBlue)
			);
			Text.Sequence(
				Text.Delay(SwitchDuration / 6),
				Text.Delay(SwitchDuration / 6),
				Text.Move(SwitchDuration / 4, onXPosition, 0, 0)
			);
			Text.GetComponent<UnityEngine.UI.Text>().text = "OFF";
			if(SwitchedOff != null)
				SwitchedOff();
		}
	}
}
