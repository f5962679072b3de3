/*
 * Wraps a button, a mask image and a label, using the mask image's own active flag as the on/off
 * state that the filter managers read and flip.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MaskButton : MonoBehaviour
{
    [SerializeField]
    private Button button;
    [SerializeField]
    private Image maskImage;
    [SerializeField]
    private TextMeshProUGUI text;

    public Button Button { get { return button; } }

    /// <summary>
    /// activeSelf ignores parent objects, so the state still holds when a parent is hidden.
    /// </summary>
    public bool IsMaskActive { get { return maskImage.gameObject.activeSelf; } }


    public void SetMaskActive(bool b)
    {
        maskImage.gameObject.SetActive(b);
    }

    public void SetSelfToggle()
    {
        Button.onClick.AddListener(() =>
        {
            SetMaskActive(!IsMaskActive);
        });
    }

    public void SetText(string str)
    {
        text.text = str;
    }
}
