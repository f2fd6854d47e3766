/*
 * Component holding a public Slider reference; its Start and OnDestroy are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputPanel : MonoBehaviour
{
    public Slider slider;

    void Start()
    {
    }

    public void OnDestroy()
    {
    }

}
