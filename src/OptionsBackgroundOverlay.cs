/*
 * Shows this object's Image while optionsSlider is open and hides it when it closes. It subscribes
 * in Start and unsubscribes in OnDestroy, so optionsSlider must be assigned before Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsBackgroundOverlay : MonoBehaviour
{
    public Slider optionsSlider;
    public Image image;

    void Start()
    {
        image = GetComponent<Image>();
        optionsSlider.OnSliderClose += TurnOff;
        optionsSlider.OnSliderOpen += TurnOn;
    }

    void OnDestroy()
    {
        optionsSlider.OnSliderClose -= TurnOff;
        optionsSlider.OnSliderOpen -= TurnOn;
    }

    public void TurnOn()
    {
        image.enabled = true;
    }

    public void TurnOff()
    {
        image.enabled = false;
    }
}
