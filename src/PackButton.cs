/*
 * A MaskButton that remembers its pack index and refreshes the options whenever it is toggled.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PackButton : MaskButton
{
    int index;
    public int Index { get { return index; } }

    public void SetParam(int index, string newText)
    {
        this.index = index;
        SetText(newText);
        // Call this once per button, because every call adds one more toggle listener.
        Button.onClick.AddListener(() =>
        {
            SetMaskActive(!IsMaskActive);
            MainSceneController.instance.OnOptionChanged();
        });
    }
}
