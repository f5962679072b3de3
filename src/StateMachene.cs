/*
 * Implements a simple enum-keyed state machine. StateMachene keeps a current state and a map from
 * state to task; ChangeState calls End on the old task and Begin on the new one, and Update
 * forwards to the current task. Tasks are set up with chained Begin, Update and End setters that
 * store actions, and StateMacheneAnimationTask also plays an animation and calls back once it is
 * no longer playing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StateMachene<Type> where Type : struct
{
    Dictionary<Type, StateMacheneTask> stateToTaskDic;
    public StateMachene(Dictionary<Type, StateMacheneTask> stateToTaskDic)
    {
        this.stateToTaskDic = stateToTaskDic;
        // currState is still default(Type), the enum member with value 0, so that state is entered
        // at construction and must have a task in the map.
        stateToTaskDic[currState].Begin();
    }

    private Type currState;

    public Type CurrState { get => currState; }

    /// <summary>
    /// ステートの更新を行います。
    /// </summary>
    public void Update()
    {
        // A state with no entry in the map throws KeyNotFoundException here and in ChangeState.
        stateToTaskDic[currState].Update();
    }

    /// <summary>
    /// ステート変更を行います。引数はenumのステートです
    /// </summary>
    /// <param name="type"></param>
    public void ChangeState(Type type)
    {
        // Re-entering the current state is a no-op, so Begin and End are never run twice in a row
        // for the same state.
        if (currState.Equals(type)) { return; }
        stateToTaskDic[currState].End();
        currState = type;
        stateToTaskDic[currState].Begin();
    }
}

public class StateMacheneAnimationTask : StateMacheneTask
{
    private Action _BeginAction;
    private Action _UpdateAction;
    private Action _EndAction;

    private Animation targetAnimation;
    private string animationStr;
    private Action OnEndCallBack;

    public StateMacheneAnimationTask Begin(Action action) { _BeginAction = action; return this; }
    public StateMacheneAnimationTask Update(Action action) { _UpdateAction = action; return this; }
    public StateMacheneAnimationTask End(Action action) { _EndAction = action; return this; }

    public StateMacheneAnimationTask(Animation targetAnimation, string animationStr, Action OnEndCallBack)
    {
        this.targetAnimation = targetAnimation;
        this.animationStr = animationStr;
        this.OnEndCallBack = OnEndCallBack;
    }

    public override void Begin()
    {
        _BeginAction?.Invoke();
        targetAnimation.Play(animationStr);
    }

    public override void Update()
    {
        _UpdateAction?.Invoke();
        // Checked on every Update, so the callback keeps firing each frame after the animation
        // stops until the state changes.
        if (!targetAnimation.isPlaying)
        {
            OnEndCallBack.Invoke();
        }
    }

    public override void End() { _EndAction?.Invoke(); }
}

public class StateMacheneNormalTask : StateMacheneTask
{
    Action _BeginAction;
    Action _UpdateAction;
    Action _EndAction;

    public StateMacheneNormalTask Begin(Action action) { _BeginAction = action; return this; }
    public StateMacheneNormalTask Update(Action action) { _UpdateAction = action; return this; }
    public StateMacheneNormalTask End(Action action) { _EndAction = action; return this; }

    public override void Begin() { _BeginAction?.Invoke(); }

    public override void Update() { _UpdateAction?.Invoke(); }

    public override void End() { _EndAction?.Invoke(); }
}


/// <summary>
/// Base task with empty hooks; used as-is it does nothing in any state.
/// </summary>
public class StateMacheneTask
{
    public virtual void Begin() { }
    public virtual void Update() { }
    public virtual void End() { }
}
