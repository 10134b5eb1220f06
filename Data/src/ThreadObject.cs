using System;

/// <summary>
/// A job running on a worker thread (see ThreadHelper.CreateJob). IsDone turns true when the job
/// has ended, also when it failed; Result holds what the job returned and Error what it threw.
/// </summary>
public class ThreadObject
{
    private volatile bool _isDone;

    public bool IsDone
    {
        get { return _isDone; }
    }

    public object Result { get; private set; }

    public Exception Error { get; private set; }

    internal void Run(Func<object> job)
    {
        try
        {
            Result = job();
        }
        catch (Exception exc)
        {
            Error = exc;
            Core.LogError("Thread job failed: {0}", exc);
        }
        finally
        {
            _isDone = true;
        }
    }
}
