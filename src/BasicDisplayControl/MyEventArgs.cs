/*
 * Carries one EventDisplayBasic notification: which control raised it, the event type and a long
 * value, which CtrlDisplayBasic sets to -1 when there is none; all three remain settable after
 * construction.
 */
namespace BasicDisplayControl
{
	using System;

	public class MyEventArgs : EventArgs
	{
		private EventTypeDisplayBasic eventType;
		private DBControlType control;
		private long parameter;

		public MyEventArgs(DBControlType localControl, EventTypeDisplayBasic type, 
			long parameter)
		{
			this.eventType = type;
			this.control = localControl;
			this.parameter = parameter;
		}

		public EventTypeDisplayBasic Event
		{
			get 
			{
				return eventType;
			}
			set 
			{  
				eventType = value;
			}
		}

		public DBControlType Control
		{
			get 
			{
				return control;
			}
			set 
			{  
				control = value;
			}
		}

		public long Parameter
		{
			get 
			{
				return parameter;
			}
			set 
			{  
				parameter = value;
			}
		}
	}
}
