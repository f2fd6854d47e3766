/*
 * Four-symbol O and X code entry that looks up an action by binary value, extended with shortcut
 * buttons that select preset travel, skip and status actions directly. Every selection goes
 * through CheckAction, which asks the action whether it is valid for the current player and sets
 * the enter button and message from the answer. Enter runs a status report here with this view's
 * callback and argument, and passes any other action to the callback. Init also enables each
 * travel button by its own action's validity.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using SpyTrackdown.Localization;
using TMPro;
using SpyTrackdown.Models;
using SpyTrackdown.Models.Actions;
using SpyTrackdown.Models.Locations;

public class CodeInputSubView_2 : SpyTrackdown.View.SubView {

	public enum buttonType { O, X }


	public TextMeshProUGUI codeText;
	public TextMeshProUGUI messageText;
	public TextMeshProUGUI titleText;
	/// <summary>
	/// Preset actions for the shortcut buttons; Init calls IsValid on jet, motorcycle, car and
	/// helicopter, so those four must be assigned before Show.
	/// </summary>
	public SpyTrackdown.Models.Actions.Action motorcycle, jet, car, helicopter, skip, status;

	public Button motorcycleButton, jetButton, carButton, heliButton, enterButton;

	SpyTrackdown.Models.Actions.Action currentAction;

	string myString;

	#region Events
	public void TypeX() {
		Type(buttonType.X);
		AudioManager.instance.PlayOneShot("Button1", source:AudioManager.AudioSourceIndex.Two);
	}

	public void TypeO() {
		Type(buttonType.O);
		AudioManager.instance.PlayOneShot("Button1", source:AudioManager.AudioSourceIndex.Two);
	}

	public void Type(buttonType type) {
		
		myString += type.ToString();
		if (myString.Length == 4) {
			int value = 0;
			for (int i = 0; i < 4; i++) {
				if (myString[i].Equals('X')) {
					value += (int)Mathf.Pow(2, (3 - i));
				}
			}
			// XOOX gives 8 + 1 = 9, and the lookup covers indexes 0 to 15.
			currentAction = MasterController.instance.actions[value];
			CheckAction();
		}
		else if (myString.Length > 4) {
			// A fifth press keeps only the newest symbol, so a fresh code starts from it.
			myString = myString.Substring(4);
			messageText.text = Local.Localize("scene_text_CodeInput_WaitingForInput");
			enterButton.interactable = false;
		}

		codeText.text = myString;
	}
	/// <summary>
	/// Clears any partial code, so the next typed symbol begins a new four-symbol code instead of
	/// completing an old one.
	/// </summary>
	private void ResetString() {
		myString = string.Empty;
		codeText.text = string.Empty;
	}
	public void TravelByJet() {
		// A shortcut replaces whatever the code selected, validates the preset action, then
		// discards partial input.
		currentAction = jet;
		CheckAction();
		ResetString();
	}
	public void TravelByMotorcycle() {
		currentAction = motorcycle;
		CheckAction();
		ResetString();
	}
	public void TravelByCar() {
		currentAction = car;
		CheckAction();
		ResetString();
	}
	public void TravelByHelicopter() {
		currentAction = helicopter;
		CheckAction();
		ResetString();
	}
	public void StatusReport() {
		currentAction = status;
		CheckAction();
		ResetString();
	}
	public void Skip() {
		currentAction = skip;
		CheckAction();
		ResetString();
	}
	/// <summary>
	/// A null action leaves the enter button and message as they were.
	/// </summary>
	private void CheckAction() {
		if (currentAction != null) {
			string msg;
			enterButton.interactable = currentAction.IsValid(MasterController.currentPlayer, out msg);
			messageText.text = msg;
		}
	}
	public void EnterEvent() {
		if (currentAction != null) {
			AudioManager.instance.PlayOneShot("Button1", source:AudioManager.AudioSourceIndex.Two);
			if (currentAction.GetType() == typeof(StatusReportAction)) {
				StatusReportAction sra = currentAction as StatusReportAction;
				sra.callback = this.callback;
				sra.args = this.arg;
				sra.Execute(null);
			}
			else callback(currentAction);
		}
	}
	#endregion Events
	#region Methods
	protected override void Init() {
		titleText.text = arg as string;
	
		enterButton.interactable = false;
		messageText.text = Local.Localize("scene_text_CodeInput_WaitingForInput");
		codeText.text = string.Empty;
		Player p = MasterController.currentPlayer;
		string msg = string.Empty;
		// Only the four travel buttons are set here; their messages are discarded, and skip and
		// status are checked only when chosen.
		jetButton.interactable = jet.IsValid(p, out msg);
		motorcycleButton.interactable = motorcycle.IsValid(p, out msg);
		carButton.interactable = car.IsValid(p, out msg);
		heliButton.interactable = helicopter.IsValid(p, out msg);
	}
	#endregion Methods
}
