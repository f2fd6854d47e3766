/*
 * Shows or hides a panel while firing Animator triggers, and closes whenever either the input
 * slider or the "Options Window" slider opens. Open only acts in the Closed or Closing states, and
 * Close only in the Open or Opening states, so Activate toggles. The anim reference is fetched
 * again if missing.
 */
using UnityEngine;

public class TravelButtonPanel : MonoBehaviour {

    public Animator anim;
    public GameObject panel;
    public Slider inputSlider;
    public Slider optionsSlider;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
        optionsSlider = GameObject.Find("Options Window").GetComponent<Slider>();
        inputSlider.OnSliderOpen += Close;
        optionsSlider.OnSliderOpen += Close;
	}

    public void OnDestroy()
    {
        inputSlider.OnSliderOpen -= Close;
        optionsSlider.OnSliderOpen -= Close;
    }

    public void Activate()
    {
        if (CanOpen())
        {
            Open();
        }
        else
        {
            Close();
        }
    }

    public void Open()
    {
        if (CanOpen())
        {
            panel.SetActive(true);
            anim.SetTrigger("OpenTrigger");
        }
    }

    public void Close()
    {
        if (CanClose())
        {
            // The panel is hidden immediately, then the close trigger is set.
            panel.SetActive(false);
            anim.SetTrigger("CloseTrigger");
        }
    }

    private void GetAnimatorIfMissing()
    {
        if (anim == null)
        {
            anim = GetComponent<Animator>();
        }
    }

    private bool CanOpen()
    {
        GetAnimatorIfMissing();
        // Reads layer 0 only; the controller's state names must match these strings.
        return anim.GetCurrentAnimatorStateInfo(0).IsName("Closed") || anim.GetCurrentAnimatorStateInfo(0).IsName("Closing");
    }

    private bool CanClose()
    {
        GetAnimatorIfMissing();
        return anim.GetCurrentAnimatorStateInfo(0).IsName("Open") || anim.GetCurrentAnimatorStateInfo(0).IsName("Opening");
    }
}
