/*
 * Collects Unity log output and explicit commands into a capped, locked list, keeping only the
 * newest MaxRecords entries. Unity messages arrive through the registered callback; exceptions
 * also raise a game error, and every message is passed to Bugsnag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SystemLogger
{
    public class LogItem
    {
        public String message { get; set; }
        public String stack { get; set; }
        public LogType type { get; set; }
        public Boolean isCommnad { get; set; }
        public override string ToString()
        {
            // Commands start with ">>" and everything else with "<<". Messages over 500 characters
            // are cut to 500 plus " ...", and only Exception and Error entries append the stack on
            // a new line.
            if (this.isCommnad)
                return ">>" + (this.message.Length > 500 ? this.message.Substring(0, 500) + " ..." : this.message);
            if (this.type == LogType.Exception || this.type == LogType.Error)
                return "<<" + (this.message.Length > 500 ? this.message.Substring(0, 500) + " ..." : this.message) + Environment.NewLine + this.stack;
            return "<<" + (this.message.Length > 500 ? this.message.Substring(0, 500) + " ..." : this.message);
        }
    }

    public List<LogItem> Logs = new List<LogItem>();

    /// <summary>
    /// Limit on the number of entries kept; AddLogItem trims the oldest entries first.
    /// </summary>
    public int MaxRecords = 130;
    readonly object _locker = new object();

    public SystemLogger()
    {
        // Registers LogMessage as Unity's log callback when the logger is constructed.
        Application.RegisterLogCallback(LogMessage);
    }

    public void LogCommand(string command)
    {
        LogItem cmd = new LogItem { message = command, isCommnad = true };
        AddLogItem(cmd);
    }

    public void LogMessage(string log, string stack, LogType type)
    {
        LogItem msg = new LogItem { message = log, stack = stack, type = type };
        AddLogItem(msg);

        if (type == LogType.Exception)
        {
            Core.Game.GameError(LanguageDefaults.Common.ExceptionErrorCode);
        }
        Bugsnag.Instance.HandleLog(log, stack, type);
    }

    void AddLogItem(LogItem LogItem)
    {
        // The add and the trim happen under one lock, so the count check and the removal see the
        // same list.
        lock (_locker)
        {
            Logs.Add(LogItem);
            if (this.Logs.Count > this.MaxRecords)
            {
                // Removes from the front, so with 131 entries and a limit of 130 the single oldest
                // entry is dropped.
                this.Logs.RemoveRange(0, this.Logs.Count - this.MaxRecords);
            }
        }
    }
}
