/*
 * Closes this object's own Slider whenever the Slider on "Options Window" opens. It subscribes in
 * Start and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class InputPanelController : MonoBehaviour
{
    public Slider slider;
    Slider mySlider;

    void Start()
    {
        mySlider = GetComponent<Slider>();
        slider = GameObject.Find("Options Window").GetComponent<Slider>();
        
        slider.OnSliderOpen += mySlider.CloseIfOpen;
    }

    public void OnDestroy()
    {
        slider.OnSliderOpen -= mySlider.CloseIfOpen;
    }
}
