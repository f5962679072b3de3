/*
 * Tracks an on/off flag and plays the matching animation clip whenever it is set. SetSelfToggle
 * wires the button so that each click flips the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButton : MonoBehaviour
{
    private const string ToggleOnAnimName = "ToggleButton_On";
    private const string ToggleOffAnimName = "ToggleButton_Off";

    [SerializeField]
    private Button button;
    [SerializeField]
    private Image maskImage;
    [SerializeField]
    private Animation animation;

    private bool active;

    public Button Button => button;
    public bool IsMaskActive => active;
    public void SetMaskActive(bool b)
    {
        active = b;
        if (b)
        {
            animation.Play(ToggleOnAnimName);
        }
        else
        {
            animation.Play(ToggleOffAnimName);
        }
    }
    public void SetSelfToggle()
    {
        // Each call adds one more listener, so two calls would flip the state twice per click and
        // leave it unchanged.
        Button.onClick.AddListener(() =>
        {
            SetMaskActive(!IsMaskActive);
        });
    }
}
