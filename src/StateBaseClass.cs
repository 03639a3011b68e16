using System;
using UnityEngine;

/// <summary>
/// State machine base: a state is an init run once and an update run every frame. A delay set with
/// SetState (or mIntervalTime) runs out before the init. While the pause level is not NONE no state
/// runs; at ALL, LateUpdateMethod stops too.
/// </summary>
public class StateBaseClass : MonoBehaviourExtension
{
    public enum PAUSE_LEVEL
    {
        NONE,
        GAME,   // play is held, LateUpdateMethod still runs
        ALL,    // everything the base drives is held
    }

    private static PAUSE_LEVEL pauseLevel = PAUSE_LEVEL.NONE;

    // Seconds since the current state started running (after its delay).
    protected float mStateTime;

    // Delay left before the current state's init runs.
    protected float mIntervalTime;

    private Action stateInit;

    private Action stateUpdate;

    public static void SetPauseFlg(PAUSE_LEVEL _level)
    {
        pauseLevel = _level;
    }

    /// <summary>
    /// Called once from Start.
    /// </summary>
    public virtual void Init()
    {
    }

    /// <summary>
    /// Called on every entry (OnEnable), before Start on the first one.
    /// </summary>
    public virtual void Resume()
    {
    }

    /// <summary>
    /// Called every frame from LateUpdate.
    /// </summary>
    public virtual void LateUpdateMethod()
    {
    }

    protected void Start()
    {
        Init();
    }

    protected void OnEnable()
    {
        Resume();
    }

    protected virtual void OnDisable()
    {
    }

    protected void Update()
    {
        if (pauseLevel != PAUSE_LEVEL.NONE)
        {
            return;
        }

        if (mIntervalTime > 0.0f)
        {
            mIntervalTime -= Time.deltaTime;
            return;
        }

        if (stateInit != null)
        {
            Action init = stateInit;
            stateInit = null;
            init();

            // The init set a new state: that one starts next frame.
            if (stateInit != null || mIntervalTime > 0.0f)
            {
                return;
            }
        }

        if (stateUpdate != null)
        {
            mStateTime += Time.deltaTime;
            stateUpdate();
        }
    }

    protected void LateUpdate()
    {
        if (pauseLevel == PAUSE_LEVEL.ALL)
        {
            return;
        }

        LateUpdateMethod();
    }

    /// <summary>
    /// Enters a state: after _delay seconds _init runs once, then _update every frame.
    /// </summary>
    protected void SetState(Action _init, Action _update, float _delay = 0.0f)
    {
        stateInit = _init;
        stateUpdate = _update;
        mIntervalTime = _delay;
        mStateTime = 0.0f;
    }

    /// <summary>
    /// Enters a state without init; a null state stops the machine. _flg is always false in the
    /// scripts and changes nothing.
    /// </summary>
    protected void SetState(Action _update, float _delay = 0.0f, bool _flg = false)
    {
        SetState(null, _update, _delay);
    }

    protected bool IsState(Action _update)
    {
        return stateUpdate == _update;
    }
}
