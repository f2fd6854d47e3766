/*
 * Lets a player pick a turn action in one of two ways: tapping four O/X keys, which are read as a
 * 4-bit number that indexes MasterController's action list, or pressing one of the fixed action
 * buttons. Each choice becomes currentAction and goes through CheckAction, which checks it against
 * the current player, enables the enter button and shows the action's image and description on the
 * input screen. EnterEvent hands the chosen action on: a status report runs itself with this
 * view's callback and arg, and any other action is passed to the callback. Init sets the title,
 * disables enter and greys out blocked travel buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SpyTrackdown.Models.Actions;
using System;
using Random = UnityEngine.Random;
using Action = SpyTrackdown.Models.Actions.Action;
using SpyTrackdown.View;
using SpyTrackdown.Models;

public class CodeInputSubView_3 : SubView
{
    public InputScreen inputScreen;
    public Action motorcycle;
    public Action jet;
    public Action car;
    public Action helicopter;
    public Action skip;
    public Action status;
    public Action captureMastermind;
    public Button motorcycleButton;
    public Button jetButton;
    public Button carButton;
    public Button heliButton;
    public Button enterButton;
    public Button captureMastermindButton;
    /// <summary>
    /// Action chosen by the last four-key code or action button; it is null after an overflow
    /// clears the code, and EnterEvent does nothing while it is null.
    /// </summary>
    private Action currentAction;
    /// <summary>
    /// Keys typed so far, as a run of 'O' and 'X' characters; it is not cleared when a code
    /// completes, only trimmed on the next key or reset by an action button.
    /// </summary>
    private string myString;

    /// <summary>
    /// The enum names double as the characters appended to the code, so renaming a member changes
    /// what Type compares against 'X'.
    /// </summary>
    public enum buttonType
    {
        O,
        X
    }

    public void TypeX()
    {
        Type(buttonType.X);
        AudioManager.instance.PlayOneShot("Button1", 1, AudioManager.AudioSourceIndex.Two);
    }

    public void TypeO()
    {
        Type(buttonType.O);
        AudioManager.instance.PlayOneShot("Button1", 1, AudioManager.AudioSourceIndex.Two);
    }

    /// <summary>
    /// Appends one key and updates the display; the fourth key resolves an action, and a fifth
    /// starts a new code from that key alone.
    /// </summary>
    public void Type(buttonType type)
    {
        myString += type.ToString();
        if (inputScreen.IsActionDisplayActive())
        {
            inputScreen.DisableActionDisplay();
        }

        // The code is read as binary with the first key as the highest bit and X as 1: "XOXO"
        // gives 8 + 0 + 2 + 0 = 10. Codes therefore span 0 to 15, and the action list needs at
        // least 16 entries.
        if (myString.Length == 4)
        {
            int number = 0;
            for (int i = 0; i < 4; i++)
            {
                if (myString[i].Equals('X'))
                {
                    number += (int)Mathf.Pow(2, 3 - i);
                }
            }

            currentAction = MasterController.instance.actions[number];
            CheckAction();
        }
        else if (myString.Length > 4)
        {
            // A fifth key keeps only itself: "XOXO" + "O" becomes "O". The earlier selection is
            // dropped so enter cannot submit a stale action.
            myString = myString.Substring(4);
            inputScreen.ClearAction();
            inputScreen.DisableActionDisplay();
            currentAction = null;
            enterButton.interactable = false;
        }

        inputScreen.SetDisplay(myString);
    }

    private void SetImage()
    {
        inputScreen.SetActionSprite(currentAction.image);
    }

    private void ResetString()
    {
        myString = string.Empty;
        inputScreen.ClearCodeInput();
    }

    /// <summary>
    /// Each fixed-action button sets the action, shows its image, validates it and then clears any
    /// half-typed code.
    /// </summary>
    public void TravelByJet()
    {
        currentAction = jet;
        SetImage();
        CheckAction();
        ResetString();
    }

    public void TravelByMotorcycle()
    {
        currentAction = motorcycle;
        SetImage();
        CheckAction();
        ResetString();
    }

    public void TravelByCar()
    {
        currentAction = car;
        SetImage();
        CheckAction();
        ResetString();
    }

    public void TravelByHelicopter()
    {
        currentAction = helicopter;
        SetImage();
        CheckAction();
        ResetString();
    }

    public void StatusReport()
    {
        currentAction = status;
        SetImage();
        CheckAction();
        ResetString();
    }

    public void Skip()
    {
        currentAction = skip;
        SetImage();
        CheckAction();
        ResetString();
    }
    
    public void CaptureMastermind()
    {
        currentAction = captureMastermind;
        SetImage();
        CheckAction();
        ResetString();
    }

    /// <summary>
    /// Validity is judged for MasterController.currentPlayer; the enter button follows the result,
    /// and the screen shows the returned description whether the action is valid or not.
    /// </summary>
    private void CheckAction()
    {
        if (currentAction != null)
        {
            string description;
            var isValid = currentAction.IsValid(MasterController.currentPlayer, out description);
            enterButton.interactable = isValid;
            inputScreen.SetAction(currentAction.image, description);
            // The exact-type check means plain BasicMotionAction selections stay silent, while
            // other valid actions, including subclasses of it, play their own clip.
            if (isValid && currentAction.GetType() != typeof(BasicMotionAction))
            {
                AudioManager.instance.Play(currentAction.clip, false, AudioManager.AudioSourceIndex.Two);
            }
        }
    }

    /// <summary>
    /// Only a selected action is submitted, and every exception, including the two raised here,
    /// reaches the caller wrapped in a UnityException.
    /// </summary>
    public void EnterEvent()
    {
        try
        {
            //Model layer is updated here
            if (currentAction != null)
            {
                AudioManager.instance.PlayOneShot("Button1", 1, AudioManager.AudioSourceIndex.Two);
                // A status report is executed on the spot with this view's callback and arg handed
                // to it, and the method returns without calling the callback itself.
                if (currentAction != null && currentAction.GetType() == typeof(StatusReportAction))
                {
                    var statusAction = currentAction as StatusReportAction;
                    if (statusAction != null)
                    {
                        statusAction.callback = callback;
                        statusAction.args = arg;
                        statusAction.Execute(null);
                    }
                    else
                    {
                        throw new UnityException("action was null, this shouldnt happened", new NullReferenceException());
                    }

                    return;
                }

                if (callback != null)
                {
                    callback(currentAction);
                }
                else
                {
                    throw new UnityException("Callback was null, this should be impossible");
                }
            }
        }
        catch (Exception e)
        {
            throw new UnityException("Error in EnterEvent()", e);
        }
    }

    protected override void Init()
    {
        // Initialize with player name
        inputScreen.SetCodeInputTitle(arg as string);
        // Disable the enter button because
        // the player hasn't yet input anything
        enterButton.interactable = false;
        // Pull a ref to this so we dont keep
        // dereferencing the object
        var p = MasterController.currentPlayer;
        // for each action get a validity and
        // a description of the action
        var validity = new string[4];
        // IsValidBasic writes each action's description into validity in the order jet,
        // motorcycle, car, helicopter, which the switch below relies on.
        jetButton.interactable = jet.IsValidBasic(p, out validity[0]);
        motorcycleButton.interactable = motorcycle.IsValidBasic(p, out validity[1]);
        carButton.interactable = car.IsValidBasic(p, out validity[2]);
        heliButton.interactable = helicopter.IsValidBasic(p, out validity[3]);
        // show every overlay, then hide those whose action is not blocked
        foreach (var button in new[] { jetButton, motorcycleButton, carButton, heliButton })
        {
            // The overlay is the Image on each button's first child.
            button.gameObject.transform.GetChild(0).GetComponent<Image>().enabled = true;
        }
        // dont show the blocked reason if the action is not blocked
        for (var i = 0; i < validity.Length; i++)
        {
            // Only the exact description "BLOCKED" keeps an overlay; a travel option that is
            // invalid for another reason loses its overlay but stays non-interactable.
            if (validity[i] != "BLOCKED")
            {
                switch (i)
                {
                    case 0:
                        SetOverlayOff(jetButton); 
                        break;
                    case 1:
                        SetOverlayOff(motorcycleButton); 
                        break;
                    case 2:
                        SetOverlayOff(carButton); 
                        break;
                    case 3:
                        SetOverlayOff(heliButton); 
                        break;
                }
            }
        }
    }

    private void SetOverlayOff(Button button)
    {
        button.gameObject.transform.GetChild(0).GetComponent<Image>().enabled = false;
    }
}
