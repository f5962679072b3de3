/*
 * Moves a scrollbar by the mouse wheel each frame, scaled by scrollSpeed and kept within 0 to 1.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollHandle : MonoBehaviour
{
    [SerializeField]
    private float scrollSpeed = 0.1f;   // スクロールのスピード
    [SerializeField]
    private Scrollbar scrollbar;

    void Update()
    {
        float roll_val = Input.GetAxis("Mouse ScrollWheel");

        // 値を変更
        scrollbar.value += (roll_val * scrollSpeed);

        // 値を0.0~1.0まで補正
        scrollbar.value = Mathf.Clamp01(scrollbar.value);
    }
}
