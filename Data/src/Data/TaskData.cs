/*
 * TaskData is a timer-backed task record declared in the global namespace, whose class comes from
 * the enclosing event rather than its own JSON. TaskEventData reads that class from the event's
 * cid key and passes it to every task built from the tsc array.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using System;
using System.Collections.Generic;

public class TaskData : Data.TimerData
{
	/// <summary>
	/// Kept in a field because the class is passed in, not read from the record.
	/// </summary>
	readonly TaskClass			_class;

	public TaskData( JSONNode data, TaskClass classId, DateTime receiveTime ) : base( data, receiveTime )
	{
		_class = classId;
	}

	public int								Id => GetCachedInt( "tid" );
	public TaskClass						Class => _class;
	public TaskType							Type => (TaskType)GetCachedInt( "tt" );
	public TaskStatus						Status => (TaskStatus)GetCachedInt( "sid" );
    public int							    TextId => GetCachedInt( "tx" );
	public Data.ArrayData<Data.PresentData>	Presents => GetCached<Data.ArrayData<Data.PresentData>>( "prs" );
}

namespace Data
{
	public class TaskEventData
	{
		public readonly List<TaskData> Tasks = new List<TaskData>();

		public TaskEventData( Server.SocketEventData data )
		{
			TaskClass taskClass = (TaskClass)data.GetInt( "cid" );

			JSONArray array = data.GetArray( "tsc" );
			if ( array == null )
			{
				return;
			}

			foreach ( JSONNode node in array )
			{
				Tasks.Add( new TaskData( node, taskClass, data.ReceiveTime ) );
			}
		}
	}
}
