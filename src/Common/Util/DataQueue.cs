/*
 * Producers call Enqueue, and consumers poll Dequeue or block in the timed overloads. Every queue
 * access happens under a lock on the inner queue, and a manual-reset event stays set while items
 * wait, so a consumer can also wait on the handle. A notify handler given by SetNotifyData runs
 * after an enqueue, outside the lock, posted to the given context or called directly. With the
 * only-when-empty option it runs only when the item went into an empty queue.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Common.Util
{
	/// <summary>
	/// Thread-safe bounded FIFO. A full queue drops its oldest item, so a capacity of one keeps
	/// only the latest item. A capacity of zero or less means no bound.
	/// </summary>
	public class DataQueue<T> : IQueueReader<T>, IQueueWriter<T>
	{
		private readonly Queue<T> _queue = new Queue<T>();
		private readonly ManualResetEvent _hasDataEvent = new ManualResetEvent(false);
		private readonly int _capacity;
		private SynchronizationContext _notifyContext;
		private SendOrPostCallback _notifyHandler;
		private bool _notifyOnlyWhenEmpty;

		public DataQueue(int capacity, bool isClientServerQueue, bool notifyOnlyWhenEmpty)
		{
			_capacity = capacity;
			IsClientServerQueue = isClientServerQueue;
			_notifyOnlyWhenEmpty = notifyOnlyWhenEmpty;
		}

		public DataQueue(int capacity) : this(capacity, false, false)
		{
		}

		public int Capacity { get { return _capacity; } }

		public int Count
		{
			get { lock (_queue) return _queue.Count; }
		}

		public bool HasData { get { return Count > 0; } }

		public string GroupName { get; set; }

		public bool IsClientServerQueue { get; set; }

		public bool IsDisposed { get; private set; }

		public void Enqueue(T data)
		{
			SynchronizationContext context;
			SendOrPostCallback handler;
			lock (_queue)
			{
				if (IsDisposed)
					return;
				var wasEmpty = _queue.Count == 0;
				// With capacity 2 holding a and b, enqueuing c drops a and leaves b, c.
				if (_capacity > 0 && _queue.Count >= _capacity)
					_queue.Dequeue();
				_queue.Enqueue(data);
				_hasDataEvent.Set();
				context = _notifyContext;
				handler = _notifyHandler;
				if (_notifyOnlyWhenEmpty && !wasEmpty)
					handler = null;
			}
			// The handler runs after the lock is left, so it does not hold up other queue users.
			if (handler == null)
				return;
			if (context != null)
				context.Post(handler, this);
			else
				handler(this);
		}

		public T Dequeue()
		{
			lock (_queue)
			{
				// An empty queue gives default(T), which a caller cannot tell from an enqueued
				// default value.
				if (_queue.Count == 0)
					return default(T);
				var item = _queue.Dequeue();
				if (_queue.Count == 0)
					_hasDataEvent.Reset();
				return item;
			}
		}

		public T Dequeue(int millisecondTimeout)
		{
			// The deadline is in TickCount milliseconds and the difference below is taken in int,
			// so it stays right across the wrap-around; a timeout of 0 gives left = 0 and returns
			// after one check.
			var deadline = Environment.TickCount + millisecondTimeout;
			while (true)
			{
				lock (_queue)
				{
					if (_queue.Count > 0)
						return Dequeue();
				}
				var left = deadline - Environment.TickCount;
				if (left <= 0 || IsDisposed)
					return default(T);
				// Woken by an enqueue or by Dispose; the loop then checks again.
				_hasDataEvent.WaitOne(left);
			}
		}

		public T Dequeue(out WaitHandle waitHandle)
		{
			waitHandle = _hasDataEvent;
			return Dequeue();
		}

		public List<T> DequeueAll()
		{
			lock (_queue)
			{
				var items = new List<T>(_queue);
				_queue.Clear();
				_hasDataEvent.Reset();
				return items;
			}
		}

		public List<T> DequeueAll(int millisecondTimeout)
		{
			// Another consumer may empty the queue after the wait, so the list can be empty.
			if (!HasData)
				_hasDataEvent.WaitOne(millisecondTimeout);
			return DequeueAll();
		}

		public List<T> DequeueAll(out WaitHandle waitHandle)
		{
			waitHandle = _hasDataEvent;
			return DequeueAll();
		}

		public void SetNotifyData(SynchronizationContext context, SendOrPostCallback handler, bool onlyWhenEmpty)
		{
			lock (_queue)
			{
				_notifyContext = context;
				_notifyHandler = handler;
				_notifyOnlyWhenEmpty = onlyWhenEmpty;
			}
		}

		public WaitHandle GetWaitHandle()
		{
			return _hasDataEvent;
		}

		public void Clear()
		{
			lock (_queue)
			{
				_queue.Clear();
				_hasDataEvent.Reset();
			}
		}

		public void Dispose()
		{
			lock (_queue)
			{
				IsDisposed = true;
				_queue.Clear();
				// Setting the event wakes blocked waiters; Dequeue(int) then sees IsDisposed and
				// returns default.
				_hasDataEvent.Set();
			}
		}
	}
}
