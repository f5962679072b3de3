/*
 * Drives a dialog through an opening animation, an interactive phase and a closing animation,
 * using a state machine that is ticked every frame. Callers fill in the title, body text and
 * buttons, then call StartAnim to enter the opening state. Once the Animation component stops
 * playing, the window switches to Main, whose Begin and End hooks turn the buttons on and off.
 * Destroy plays a closing clip and stores a callback; when the clip finishes, the object is
 * removed and the callback runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DialogWindow : MonoBehaviour
{
    [SerializeField]
    private GameObject title, buttonPrefab, buttonManager;
    [SerializeField]
    private TextMeshProUGUI mainText;
    [SerializeField]
    private Animation animation;

    private TextMeshProUGUI titleText;
    private StateMachene<State> sm;  //StateMacheneクラス変数宣言
    private List<Button> myButtons = new List<Button>();

    private System.Action OnDestroyCallBack;

    /// <summary>
    /// Awake builds the state table and creates sm. StartAnim, CreateButton and Destroy all read or
    /// change sm, so they rely on Awake having run first.
    /// </summary>
    private void Awake()
    {
        //対応するタスク、擬似コントラクタ
        Dictionary<State, StateMacheneTask> stateTable = new Dictionary<State, StateMacheneTask>
        {
            {
                State.CreateAnimationing,
                new StateMacheneNormalTask().Update(() =>
                {
                    if (!animation.isPlaying)
                    {
                        sm.ChangeState(State.Main);
                    }
                })
            },
            {
                State.Main,
                new StateMacheneNormalTask().Begin(() =>
                {
                    SetEnableButtons(true);
                }).End(() =>
                {
                    SetEnableButtons(false);
                })
            },
            {
                State.DeleteAnimationing,
                new StateMacheneNormalTask().Update(() =>
                {
                    if (!animation.isPlaying)
                    {
                        Destroy(gameObject);
                        // Unity defers object destruction to the end of the frame, so this
                        // callback still runs after the Destroy call above.
                        OnDestroyCallBack();
                    }
                })
            }
        };
        sm = new StateMachene<State>(stateTable);

        titleText = title.GetComponentInChildren<TextMeshProUGUI>();
    }

    private void Update()
    {
        sm.Update();
    }

    public void SetActiveTitle(bool b)
    {
        title.SetActive(b);
    }
    public void SetTitleText(string str)
    {
        titleText.text = str;
    }

    public void SetMeinText(string str)
    {
        mainText.text = str;
    }

    public DialogWindow CreateButton(string text, System.Action callBack)
    {
        Button btn = Instantiate(buttonPrefab, buttonManager.transform).GetComponent<Button>();
        btn.GetComponentInChildren<TextMeshProUGUI>().text = text;
        btn.onClick.AddListener(() =>
        {
            callBack();
        });

        // Buttons added while the opening animation plays start disabled. Entering Main later
        // enables every button in myButtons.
        if (sm.CurrState == State.CreateAnimationing)
        {
            btn.enabled = false;
        }

        myButtons.Add(btn);

        // Returns this so several CreateButton calls can be chained on one window.
        return this;
    }

    public void StartAnim(string str)
    {
        animation.Play(str);
        sm.ChangeState(State.CreateAnimationing);
    }

    private void SetEnableButtons(bool b)
    {
        foreach (Button btn in myButtons)
        {
            // Only the Button component is toggled, so the button stays visible but ignores clicks
            // while disabled.
            btn.enabled = b;
        }
    }

    public void Destroy(string animationName, System.Action OnDestroyCallBack)
    {
        this.OnDestroyCallBack = OnDestroyCallBack;
        animation.Play(MasterData.AnimationNames.SlideOut_Top.ToString());
        sm.ChangeState(State.DeleteAnimationing);
    }

    private enum State
    {
        CreateAnimationing, Main, DeleteAnimationing
    }

}
