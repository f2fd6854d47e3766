/*
 * Keeps a text log and a delayed panel toggle. AddLine appends each entry on a new line of the
 * TextMeshPro label, and Clear empties it. WaitThenOpen adds up frame times until waitTime (7
 * seconds by default) has passed, then calls OpenClose on the slider. Init fills both references
 * from child components.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;

public class DebugPanel : ManagedBehaviour<DebugPanel>
{
	public TextMeshProUGUI text;
    public Slider slider;
    Coroutine waitRoutine;
    float timeWaited;
    public float waitTime = 7f;

	public override void Init()
	{
		text = GetComponentInChildren<TextMeshProUGUI>();
        slider = GetComponentInChildren<Slider>();
	}

	public void AddLine(string newLine)
	{
		text.text += "\n" + newLine;
	}

	public void Clear()
	{
		text.text = string.Empty;
	}

    public void Update()
    {
    }

    public IEnumerator WaitThenOpen()
    {
        // Reset on every start, so running this again restarts the full wait.
        timeWaited = 0f;
        while(timeWaited < waitTime)
        {
            timeWaited += Time.deltaTime;
            yield return null;
        }

        slider.OpenClose();
    }
}
