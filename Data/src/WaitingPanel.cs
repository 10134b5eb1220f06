/*
 * Shows a blocking waiting panel while BasePlugin waits on a server command, listening to Waiting
 * only between game start and game stop. On Start the panel appears and two coroutines begin:
 * after 3 s a sign is shown, and after 30 s a connection error is reported. Any Stop or Error
 * hides the panel and cancels both coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Data;
using EZData;
using Server;
using UnityEngine;

public class WaitingPanel : Control
{
    /// <summary>
    /// The enumerators are kept so StopCoroutine can cancel exactly these runs.
    /// </summary>
    IEnumerator _waitSignCoroutine;
    IEnumerator _waitTimeoutCoroutine;

    readonly Property<bool> _privateSignVisibleProperty = new Property<bool>();

    public Property<bool> SignVisibleProperty { get { return _privateSignVisibleProperty; } }
    public bool SignVisible
    {
        get { return SignVisibleProperty.GetValue(); }
        set { SignVisibleProperty.SetValue(value); }
    }

    public override void Init()
    {
        #region GENERATED CODE
        base.Init();
        #endregion
        Core.Game.GameStarted += GameStartedHandler;
        Core.Game.GameStopped += GameStoppedHandler;
    }

    void GameStartedHandler()
    {
        BasePlugin.Waiting += WaitCommandHandler;
        SignVisible = false;
    }
        
    void GameStoppedHandler()
    {
        BasePlugin.Waiting -= WaitCommandHandler;
        Visible = false;
        SignVisible = false;

        StopWaitingCoroutine();
    }

    void WaitCommandHandler(string command, CommandWaitingType type, int error)
    {
        // Commands starting with these prefixes never show or hide the panel.
        if (command.StartsWith("act.sca") || command.StartsWith("act.kns")) return;

        Core.LogVerbose2("WaitingPanel: type={0}, command={1}", type, command);

        Visible = type == CommandWaitingType.Start;
        SignVisible = false;

        // Running coroutines are always stopped first, so a new Start restarts both timers from
        // zero.
        StopWaitingCoroutine();
        if (type == CommandWaitingType.Start) StartWaitingCoroutine();
    }

    void StopWaitingCoroutine()
    {
        if (_waitSignCoroutine != null) Core.Instance.StopCoroutine(_waitSignCoroutine);
        _waitSignCoroutine = null;

        if (_waitTimeoutCoroutine != null) Core.Instance.StopCoroutine(_waitTimeoutCoroutine);
        _waitTimeoutCoroutine = null;
    }

    void StartWaitingCoroutine()
    {
        _waitSignCoroutine = WaitSignCoroutine();
        Core.Instance.StartCoroutine(_waitSignCoroutine);

        _waitTimeoutCoroutine = WaitTimeoutCoroutine();
        Core.Instance.StartCoroutine(_waitTimeoutCoroutine);
    }

    IEnumerator WaitSignCoroutine()
    {
        yield return new WaitForSeconds(3);
        // Clearing its own field when it finishes keeps StopWaitingCoroutine from stopping a
        // finished coroutine.
        _waitSignCoroutine = null;
        SignVisible = true;
    }

    IEnumerator WaitTimeoutCoroutine()
    {
        yield return new WaitForSeconds(30);
        _waitTimeoutCoroutine = null;
        Core.Game.ConnectionError("Connection lost", string.Empty);
    }
}
