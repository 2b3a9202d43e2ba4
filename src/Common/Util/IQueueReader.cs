/*
 * Consumer side of a queue: dequeue one or all items, with a timeout or by returning a wait
 * handle, plus notification setup, grouping and disposal.
 */
using System.Collections.Generic;
using System.Threading;


namespace Common.Util
{
	public interface IQueueReader<T>
	{
		T Dequeue();
		T Dequeue(int millisecondTimeout);
		T Dequeue(out WaitHandle waitHandle);
		List<T> DequeueAll();
		List<T> DequeueAll(int millisecondTimeout);
		List<T> DequeueAll(out WaitHandle waitHandle);
		void SetNotifyData(SynchronizationContext context, SendOrPostCallback handler, bool onlyWhenEmpty);
		WaitHandle GetWaitHandle();
		bool HasData { get; }
		string GroupName { get; set; }
		bool IsClientServerQueue { get; set; }
		void Dispose();
	}
}
