/*
 * Runs the main screen through a three-state machine: Main, delete-confirmation dialog, and
 * waiting for a dialog to close. Awake registers the instance, disables the delete button, then
 * builds the state machine, whose constructor enters Main and enables the button again. The filter
 * managers call OnOptionChanged, which rebuilds the filtered card list in MasterData and tells
 * Roulette.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MainSceneController : MonoBehaviour
{
    public static MainSceneController instance;
    [SerializeField] private Button deckDeleteButton;
    [SerializeField] private TextMeshProUGUI candidateCountText;
    StateMachene<State> sm;
    State state;

    private Dictionary<State, StateMacheneTask> StateToTaskDic;
    private enum State
    {
        Main,
        DeckDeleteConfirm,
        WaitingCallBack,
    }
    private void Awake()
    {
        instance = this;
        // Must run before CustomizeStateMachene: the machine's constructor enters Main, whose
        // Begin re-enables the button this call disabled.
        SetButtonCallBack();
        CustomizeStateMachene();
    }
    void SetButtonCallBack()
    {
        // The lambda reads sm when clicked, so it only needs the machine to exist by the first
        // click.
        deckDeleteButton.onClick.AddListener(() => sm.ChangeState(State.DeckDeleteConfirm));
        deckDeleteButton.enabled = false;
    }

    void CustomizeStateMachene()
    {
        StateToTaskDic = new Dictionary<State, StateMacheneTask>
        {
            { State.Main,  new StateMacheneNormalTask().Begin(() => { deckDeleteButton.enabled = true; }).Update(()=>{ 
                // Roulette is updated only while in Main, so it pauses while the dialog is open.
                Roulette.instance.CustomUpdate();
                if(Input.GetKeyDown(KeyCode.D)) { sm.ChangeState(State.DeckDeleteConfirm); }
            }).End(() => { deckDeleteButton.enabled = false;}) },
            { State.DeckDeleteConfirm, new StateMacheneNormalTask().Begin(() =>
            {
                // Entering this state opens a dialog with a delete button and a cancel button.
                var dialogWindow = DialogWindowManager.instance.CreateWindow(MasterData.AnimationNames.SlideIn_Top);
                // A dialog still open (after Q) or closing keeps its own buttons, which end this state.
                if (dialogWindow == null) { return; }
                dialogWindow.CreateButton("削除する", () =>
                {
                    // Switching to WaitingCallBack first means a second press cannot start another
                    // close before the slide-out finishes.
                    sm.ChangeState(State.WaitingCallBack);
                    // The deck is cleared only after the slide-out animation's callback has
                    // returned the machine to Main.
                    DialogWindowManager.instance.DestroyWindow(MasterData.AnimationNames.SlideOut_Top.ToString(), () => { sm.ChangeState(State.Main); Deck.instance.AllDelete(); });
                }
                ).CreateButton("キャンセル", () =>
                {
                    sm.ChangeState(State.WaitingCallBack);
                    DialogWindowManager.instance.DestroyWindow(MasterData.AnimationNames.SlideOut_Top.ToString(), () => {
                        sm.ChangeState(State.Main);
                    });
                }
                );
                
            }
            ) },
            { State.WaitingCallBack, new StateMacheneNormalTask() }
        };
        sm = new StateMachene<State>(StateToTaskDic);
    }
    private void Update()
    {
        sm.Update();

        // Debug keys: Q forces Main and W forces the delete dialog; ChangeState ignores them when
        // the machine is already in that state.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            sm.ChangeState(State.Main);
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            sm.ChangeState(State.DeckDeleteConfirm);
        }
    }
    /// <summary>
    /// Rebuilds the filtered card list before Roulette is told, so Roulette sees the new
    /// candidates.
    /// </summary>
    public void OnOptionChanged() {
        MasterData.CreateOptionedCardList();
        Roulette.instance.OnChangedOption();
    }
    public void SetCandidateCount(int count) {
        candidateCountText.text = count.ToString();
    }
}
