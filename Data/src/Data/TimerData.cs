/*
 * Base for server records that count down: turns the remaining seconds in t and total seconds in s
 * into absolute EndTime and StartTime, correcting for the delay since receipt.
 */
using SimpleJson;
using System;

namespace Data
{
	public class TimerData : BaseData
	{
		public DateTime StartTime = DateTime.Now;
		public DateTime EndTime = DateTime.Now;

		public TimerData( JSONNode data, DateTime receiveTime ) : base( data )
		{
			ProcessTime( receiveTime );
		}

		public virtual int						TimerKey => 0;

		public virtual int						CityId { get; set; }

		public virtual float					Time => GetCachedFloat( "t" );

		public virtual float					TotalTime => GetCachedFloat( "s" );

		public float							RemainingTime { get; set; }

		public DateTime							ReceiveTime { get; private set; }

		public override void Update( BaseData data )
		{
			base.Update( data );

			TimerData timerData = data as TimerData;

			// Updates from a non-timer record use now as the receive time.
			ProcessTime( timerData != null ? timerData.ReceiveTime : DateTime.Now );
		}

		protected virtual void ProcessTime( DateTime receiveTime )
		{
			this.ReceiveTime = receiveTime;

			// t of 60 received 5 seconds ago gives RemainingTime 55; with s of 120, StartTime is
			// 65 seconds ago.
			TimeSpan timePast = DateTime.Now - this.ReceiveTime;
			RemainingTime = Time - (float)timePast.TotalSeconds;
			if ( RemainingTime < 0 )
			{
				// An overdue timer is clamped to 0.1 seconds.
				RemainingTime = 0.1f;
			}

			EndTime = DateTime.Now.AddSeconds( RemainingTime );
			StartTime = EndTime.AddSeconds( -TotalTime );
		}
	}
}
