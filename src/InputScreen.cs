/*
 * Drives a code-input screen that shows up to four X/O symbols as sprites in inputImages, plus a
 * separate action display with an image and text. SetDisplay always clears every slot before
 * filling slots left to right from the input string. SetAction turns the action display on, sets
 * its sprite and text, then raises the static OnShowAction event. Because that event is static,
 * its subscribers hear from every InputScreen.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class InputScreen : MonoBehaviour
{
    public Image[] inputImages;
    public GameObject inputDisplay;
    public TextMeshProUGUI inputTitle;
    public Sprite xSprite;
    public Sprite oSprite;

    public Image actionImage;
    public TextMeshProUGUI actionText;
    public GameObject actionDisplay;
    public static event System.Action OnShowAction;

    void Start()
    {
    }

    public void ClearCodeInput()
    {
        foreach (Image image in inputImages)
        {
            // Emptied slots are also disabled, so they stop drawing rather than showing a blank
            // image.
            image.sprite = null;
            image.enabled = false;
        }
    }

    public void SetCodeInputTitle(string text)
    {
        inputTitle.text = text;
    }

    public void SetDisplay(string input)
    {
        ClearCodeInput();
        // Longer strings throw after the clear, so the display is left empty; inputImages needs at
        // least as many entries as the input has characters.
        if (input.Length > 4)
            throw new UnityException("SetDisplay() is unable to display more than 4 characters");
        for (int i = 0; i < 4; i++)
        {
            if (i >= input.Length)
                return;

            // For "XOX", slots 0 to 2 get the X, O and X sprites and slot 3 stays hidden. A bad
            // character throws midway, leaving the earlier slots already set.
            if (input[i] != 'X' && input[i] != 'O')
                throw new UnityException("SetDisplay() only handles X or O characters");

            if (input[i] == 'X')
            {
                inputImages[i].enabled = true;
                inputImages[i].sprite = xSprite;
            }
            if (input[i] == 'O')
            {
                inputImages[i].enabled = true;
                inputImages[i].sprite = oSprite;
            }
        }
    }

    public void DisableInputDisplay()
    {
        inputDisplay.SetActive(false);
    }

    public void EnableInputDisplay()
    {
        inputDisplay.SetActive(true);
    }

    public void DisableActionDisplay()
    {
        actionDisplay.SetActive(false);
    }

    public void EnableActionDisplay()
    {
        actionDisplay.SetActive(true);
    }

    public bool IsActionDisplayActive()
    {
        // activeInHierarchy is also false when a parent is inactive, even if actionDisplay itself
        // is active.
        return actionDisplay.activeInHierarchy;
    }



    public void ClearAction()
    {
        actionText.text = string.Empty;
        SetActionSprite(null);
    }

    public void SetAction(Sprite sprite, string text)
    {
        EnableActionDisplay();
        SetActionSprite(sprite);
        SetActionText(text);

        // With no subscribers the event is null, so it is only invoked when something is
        // listening.
        if (OnShowAction != null)
        {
            OnShowAction();
        }
    }

    public void SetActionSprite(Sprite sprite)
    {
        actionImage.sprite = sprite;
    }

    public void SetActionText(string text)
    {
        actionText.text = text;

    }
}
