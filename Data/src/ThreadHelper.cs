using System;
using System.Collections;
using System.Threading;

/// <summary>
/// Runs jobs on worker threads. Engine objects must not be touched from a job; WaitJob brings the
/// follow-up back to the main thread.
/// </summary>
public static class ThreadHelper
{
    private static int _mainThreadId = -1;

    /// <summary>
    /// Remembers the calling thread as the main thread. Core calls it first thing in Awake.
    /// </summary>
    public static void Init()
    {
        _mainThreadId = Thread.CurrentThread.ManagedThreadId;
    }

    public static bool IsMainThread
    {
        get { return Thread.CurrentThread.ManagedThreadId == _mainThreadId; }
    }

    public static ThreadObject CreateJob(Action job)
    {
        return CreateJob(() =>
        {
            job();
            return null;
        });
    }

    public static ThreadObject CreateJob(Func<object> job)
    {
        var threadObject = new ThreadObject();
        var thread = new Thread(() => threadObject.Run(job));
        thread.IsBackground = true;
        thread.Start();
        return threadObject;
    }

    /// <summary>
    /// Runs the job on a worker thread, then calls done on the main thread from a coroutine of
    /// Core once the job has ended.
    /// </summary>
    public static void WaitJob(Action job, Action done)
    {
        var threadObject = CreateJob(job);
        Core.Instance.StartCoroutine(WaitJobCoroutine(threadObject, done));
    }

    private static IEnumerator WaitJobCoroutine(ThreadObject threadObject, Action done)
    {
        while (!threadObject.IsDone)
        {
            yield return null;
        }
        if (done != null)
        {
            done();
        }
    }
}
