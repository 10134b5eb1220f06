/*
 * Handles task messages from the server and task actions from the client. Add, update and remove
 * codes raise Changed with the matching UpdateTypes value, and the speed-up code raises
 * SuccessSpeedUp. A time code raises TasksTime with a TimerData, and a remove-all code raises the
 * parameterless TasksRemoveAll. Activate, TakeAward and SpeedupTask send requests through
 * SendAndWait, each naming the task by its id under "tid".
 */
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using SimpleJson;

namespace Server
{
    public class TaskPlugin : BasePlugin
    {
        public const string TASK_ADD = "tcc.add";
        public const string TASK_REMOVE = "tsc.rmv";
        public const string TASK_UPDATE = "tsc.upd";

        public const string TASKS_REMOVE_ALL = "tcc.rmv";
        public const string TASKS_TIME = "tcc.adt";

        public const string ACTIVATE_TASK = "act.tsa";
        public const string TAKE_AWARD = "act.tsc";
        /// <summary>
        /// SpeedupTask sends SPEEDUP_TASK and the constructor also listens for it; ACTIVATE_TASK
        /// and TAKE_AWARD are only sent.
        /// </summary>
        public const string SPEEDUP_TASK = "act.tss";

        public TaskPlugin(ServerController server)
        {
            server.AddServerEventListener(TASK_ADD, TaskAddHandler);
            server.AddServerEventListener(TASK_UPDATE, TaskUpdateHandler);
            server.AddServerEventListener(TASK_REMOVE, TaskRemoveHandler);

            server.AddServerEventListener(TASKS_TIME, TasksTimeHandler);
            server.AddServerEventListener(TASKS_REMOVE_ALL, TasksRemoveAllHandler);

            server.AddServerEventListener(SPEEDUP_TASK, TaskSuccessSpeedUpHandler);
        }

        public event UpdateHandler<TaskEventData> Changed;
        public event UpdateHandler<TaskEventData> SuccessSpeedUp;

        public event ParameterHandler<TimerData> TasksTime;
        public event EmptyHandler TasksRemoveAll;

        public void Activate(int taskId, TaskClass taskClass)
        {
            SendAndWait(RequestBuilder.Build(ACTIVATE_TASK)
                                      .AddParam("tid", taskId)
                                      .AddParam("tc", (int)taskClass));
        }

        public void TakeAward(int taskId)
        {
            SendAndWait(RequestBuilder.Build(TAKE_AWARD)
                                      .AddParam("tid", taskId));
        }

        public void SpeedupTask(int taskId, int itemId, bool money)
        {
            SendAndWait(RequestBuilder.Build(SPEEDUP_TASK)
                        .AddParam("tid", taskId)
                        .AddParam("iid", itemId)
                        .AddParam("m", money?1:0));
        }

        void TaskSuccessSpeedUpHandler(SocketEventData data)
        {
            // Reported as UpdateTypes.Update whatever the message contains; with no subscriber,
            // nothing is built.
            if (SuccessSpeedUp != null)
                SuccessSpeedUp(UpdateTypes.Update, new TaskEventData(data));
        }

        void TaskAddHandler(SocketEventData data)
        {
            if (Changed != null)
                Changed(UpdateTypes.Add, new TaskEventData(data));
        }

        void TaskUpdateHandler(SocketEventData data)
        {
            if (Changed != null)
                Changed(UpdateTypes.Update, new TaskEventData(data));
        }

        void TaskRemoveHandler(SocketEventData data)
        {
            if (Changed != null)
                Changed(UpdateTypes.Remove, new TaskEventData(data));
        }

        void TasksTimeHandler(SocketEventData data)
        {
            // TimerData receives the raw payload together with data.ReceiveTime, the moment the
            // message arrived, rather than an event data object wrapping the message.
            if (TasksTime != null)
                TasksTime(new TimerData(data.Data, data.ReceiveTime));
        }

        void TasksRemoveAllHandler(SocketEventData data)
        {
            // The message contents are not read, and TasksRemoveAll carries no arguments.
            if (TasksRemoveAll != null)
                TasksRemoveAll();
        }
    }
}
