/*
 * Base for the game's managers, holding one static timer list that all of them share. A coroutine
 * calls UpdateQueue every frame, which subtracts the elapsed time from each timer's RemainingTime
 * and raises TimerDone when a timer drops below zero. Subclasses register entries with AddTimer
 * and RemoveTimer and handle TimerDone themselves. When any timer expires, a request for changes
 * goes to the server 0.2 seconds later.
 */
using Data;
using DictionaryInfo;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseManager
{
    /// <summary>
    /// Frame number of the last per-frame tick, used to stop a second tick in the same frame.
    /// </summary>
    private static int _timerFrame;
    protected static ParameterHandler<TimerData> TimerDone;
    protected BaseManager()
    {

    }

    private static readonly List<TimerData> _timersData = new List<TimerData>();

    public static Game Game { get { return Core.Game; } }

    public static Dictionary Dictionary { get { return Game.Dictionary; } }
    public static User User {get {return Game.User;}}
    
    public static CityData GetCity(int cityId)
    {
        return User.GetCity(cityId);
    }

    /// <summary>
    /// Each call starts a further coroutine. The frame guard in UpdateQueue stops extra coroutines
    /// from ticking the timers twice in one frame.
    /// </summary>
    public void StartUpdatedQueueCoroutine()
    {
        Core.Game.StartCoroutine(UpdateQueueCoroutine());
    }

    private IEnumerator UpdateQueueCoroutine()
    {
        while (true)
        {
            yield return null;
            // Polls once per second until user and city data exist and the game has started.
            if (User == null || User.Cities == null || !Core.Game.IsStarted)
            {
                yield return new WaitForSeconds(1);
                continue;
            }

            UpdateQueue();
        }
    }

    protected static bool UpdateQueue(float seconds = -1)
    {
        // Only frame ticks (seconds < 0) are limited to one per frame. An explicit UpdateTime(5)
        // in the same frame still subtracts 5 seconds.
        if (_timerFrame == Time.frameCount && seconds < 0)
        {
            return false;
        }
        
        _timerFrame = Time.frameCount;
        float diff = seconds < 0 ?  Time.deltaTime : seconds;
        bool hasRemovedQueue = false;
        // Iterating backwards lets a TimerDone handler remove the current entry without the loop
        // skipping the next one.
        for (int i = _timersData.Count-1; i >= 0; i--)
        {
            TimerData data = _timersData[i];
            // Timers whose total Time is 0 never count down.
            if (data.Time == 0)
            {
                continue;
            }

            // Expired timers are not fired again. For example, RemainingTime 0.1 with a diff of
            // 0.3 becomes -0.2 and fires once, and later ticks skip it until it is removed.
            if (data.RemainingTime < 0)
            {
                continue;
            }

            data.RemainingTime -= diff;
            if (data.RemainingTime < 0)
            {
                if (TimerDone != null)
                {
                    TimerDone.Invoke(data);                    
                }

                hasRemovedQueue = true;
            }
        }

        if (!hasRemovedQueue)
        {
            return false;
        }

        // Sends one delayed change request per call, however many timers expired.
        Helper.Wait(0.2f, Core.Server.Game.RequestChanges, "RequestChanged");
        return true;
    }

    public static bool UpdateTime(float seconds)
    {
        return UpdateQueue(seconds);
    }

    protected static void AddTimer(TimerData data)
    {
        if (_timersData.Contains(data))
        {
            Core.LogWarning("Same time already added: {0}", data);
            return;
        }
        _timersData.Add(data);
    }

    protected static void RemoveTimer(TimerData data)
    {
        _timersData.Remove(data);
    }
}
