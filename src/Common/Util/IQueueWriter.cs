/*
 * Producer side of a queue: enqueue items and report disposal.
 */
namespace Common.Util
{
	public interface IQueueWriter<T>
	{
		void Enqueue(T data);
		bool IsDisposed { get; }	
	}
}
