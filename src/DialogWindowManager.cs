/*
 * Keeps at most one dialog open at a time, instantiating it under its own transform and showing a
 * background mask while it exists. Every CreateWindow overload goes through the base one, so each
 * returns null while a window is already open. DestroyWindow starts the window's closing animation
 * and hides the mask only after that finishes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DialogWindowManager : MonoBehaviour
{
    public static DialogWindowManager instance;

    [SerializeField]
    private GameObject blackMask;
    [SerializeField]
    private GameObject dialogPrefab;

    private DialogWindow dialogWindow;
    private void Awake()
    {
        instance = this;
    }

    public DialogWindow CreateWindow()
    {
        // Unity's overloaded equality treats a destroyed window as null, so a new dialog can open
        // once the previous one has been destroyed.
        if (dialogWindow != null)
        {
            Debug.Log("すでにダイアログウィンドウが存在するためキャンセルされました。");
            return null;
        }
        blackMask.SetActive(true);
        dialogWindow = Instantiate(dialogPrefab, this.transform).GetComponent<DialogWindow>();
        return dialogWindow;
    }

    public DialogWindowManager CreateWindow(string mainText)
    {
        var window = CreateWindow();
        if (window == null)
        {
            return null;
        }
        window.SetMeinText(mainText);
        // Returns the manager, not the window.
        return this;
    }

    public DialogWindow CreateWindow(MasterData.AnimationNames animationName)
    {
        var window = CreateWindow();
        if (window == null)
        {
            return null;
        }
        dialogWindow.StartAnim(animationName.ToString());
        return window;
    }

    public DialogWindowManager CreateWindow(string mainText, MasterData.AnimationNames animationName)
    {
        var window = CreateWindow();
        if (window == null)
        {
            return null;
        }
        window.SetMeinText(mainText);
        dialogWindow.StartAnim(animationName.ToString());
        return this;
    }

    public void DestroyWindow(string animationName, System.Action OnDestorCallBack)
    {
        dialogWindow.Destroy(animationName, () =>
        {
            // The caller's callback runs before the mask is hidden.
            OnDestorCallBack();
            blackMask.SetActive(false);
        });
    }


}
