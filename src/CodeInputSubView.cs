/*
 * A sub view where the player builds a four-symbol code from O and X buttons, and each complete
 * code selects an action from MasterController's action list by its binary value. The selected
 * action is checked against the current player, which sets whether the enter button works and what
 * the message says. On enter, a status report action is run here with this view's callback and
 * argument, and any other action is passed to the callback. Init, called from SubView.Show, resets
 * the title, message, code text and enter button.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using SpyTrackdown.Localization;
using TMPro;
using SpyTrackdown.Models;
using SpyTrackdown.Models.Actions;

public class CodeInputSubView : SpyTrackdown.View.SubView {

	public enum buttonType { O, X }


	public TextMeshProUGUI codeText;
	public TextMeshProUGUI messageText;
	public TextMeshProUGUI titleText;

	public Button enterButton;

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
		
		// myString starts null, and string concatenation treats null as empty, so the first press
		// gives a one-letter string.
		myString += type.ToString();
		if (myString.Length == 4) {
			int value = 0;
			for (int i = 0; i < 4; i++) {
				if (myString[i].Equals('X')) {
					// Reads the code as a four-bit binary number with X as 1 and the first symbol
					// as the highest bit: XOOX gives 8 + 0 + 0 + 1 = 9.
					value += (int)Mathf.Pow(2, (3 - i));
				}
			}
			// Value ranges from 0 to 15, so actions needs at least 16 entries; a null entry sets
			// currentAction to null, and enter then does nothing.
			currentAction = MasterController.instance.actions[value];
			// Show msg here!
			if (currentAction != null) {
				string msg;
				enterButton.interactable = currentAction.IsValid(MasterController.currentPlayer, out msg);
				messageText.text = msg;
			}
		}
		else if (myString.Length > 4) {
			// A fifth press keeps only the new symbol and starts a fresh code, so XOOX followed by
			// O becomes O.
			myString = myString.Substring(4);
			messageText.text = Local.Localize("scene_text_CodeInput_WaitingForInput");
			enterButton.interactable = false;
		}

		codeText.text = myString;
	}

	public void EnterEvent() {
		if (currentAction != null) {
			AudioManager.instance.PlayOneShot("Button1", source:AudioManager.AudioSourceIndex.Two);
			// The exact type comparison means a subclass of StatusReportAction goes to the
			// callback like any other action.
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
	}
	#endregion Methods
}
