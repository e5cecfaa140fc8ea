// Stand-in for the Windows Runtime API (Windows.Foundation): asynchronous operations and actions
// in the shape the real API has, awaitable through a GetAwaiter extension, and Rect.
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Windows.Foundation
{
    public enum AsyncStatus { Started = 0, Completed = 1, Canceled = 2, Error = 3 }

    public delegate void AsyncOperationCompletedHandler<TResult>(IAsyncOperation<TResult> asyncInfo, AsyncStatus asyncStatus);
    public delegate void AsyncActionCompletedHandler(IAsyncAction asyncInfo, AsyncStatus asyncStatus);
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);

    public interface IAsyncInfo
    {
        uint Id { get; }
        AsyncStatus Status { get; }
        Exception ErrorCode { get; }
        void Cancel();
        void Close();
    }

    public interface IAsyncOperation<TResult> : IAsyncInfo
    {
        void put_Completed(AsyncOperationCompletedHandler<TResult> handler);
        AsyncOperationCompletedHandler<TResult> Completed { get; }
        TResult GetResults();
    }

    public interface IAsyncAction : IAsyncInfo
    {
        void put_Completed(AsyncActionCompletedHandler handler);
        AsyncActionCompletedHandler Completed { get; }
        void GetResults();
    }

    /// <summary>The selection area a picker is placed against; the shell's picker has no place on screen.</summary>
    public struct Rect { }

    /// <summary>
    /// An operation of the stand-in: completed at once when its work is immediate, else when
    /// Complete or Fail is called by whatever it waits for (the user, a device, the other process).
    /// </summary>
    public class AsyncOperation<TResult> : IAsyncOperation<TResult>, IAsyncAction
    {
        static uint nextId;
        readonly object sync = new object();
        AsyncOperationCompletedHandler<TResult> completed;
        AsyncActionCompletedHandler actionCompleted;
        TResult result;

        public uint Id { get; } = ++nextId;
        public AsyncStatus Status { get; private set; } = AsyncStatus.Started;
        public Exception ErrorCode { get; private set; }

        public static AsyncOperation<TResult> FromResult(TResult value)
        {
            var op = new AsyncOperation<TResult>();
            op.Complete(value);
            return op;
        }

        public static AsyncOperation<TResult> Run(Func<TResult> work)
        {
            var op = new AsyncOperation<TResult>();
            try { op.Complete(work()); } catch (Exception e) { op.Fail(e); }
            return op;
        }

        public void Complete(TResult value) => Finish(AsyncStatus.Completed, value, null);
        public void Fail(Exception error) => Finish(AsyncStatus.Error, default, error);

        void Finish(AsyncStatus status, TResult value, Exception error)
        {
            lock (sync)
            {
                if (Status != AsyncStatus.Started) return;
                result = value; ErrorCode = error; Status = status;
            }
            completed?.Invoke(this, status);
            actionCompleted?.Invoke(this, status);
        }

        /// <summary>
        /// In this stub a second assignment replaces the handler, unlike Windows, where Completed
        /// may be set only once and a second assignment throws.
        /// </summary>
        public void put_Completed(AsyncOperationCompletedHandler<TResult> handler)
        {
            lock (sync) { completed = handler; if (Status == AsyncStatus.Started) return; }
            handler?.Invoke(this, Status);
        }

        public AsyncOperationCompletedHandler<TResult> Completed => completed;

        public TResult GetResults()
        {
            if (Status == AsyncStatus.Error) throw ErrorCode;
            if (Status != AsyncStatus.Completed) throw new InvalidOperationException("The operation has not completed.");
            return result;
        }

        void IAsyncAction.put_Completed(AsyncActionCompletedHandler handler)
        {
            lock (sync) { actionCompleted = handler; if (Status == AsyncStatus.Started) return; }
            handler?.Invoke(this, Status);
        }

        AsyncActionCompletedHandler IAsyncAction.Completed => actionCompleted;
        void IAsyncAction.GetResults() => GetResults();
        public void Cancel() => Finish(AsyncStatus.Canceled, default, new TaskCanceledException());
        /// <summary>
        /// Close does nothing in this stub, so the operation stays usable afterwards, unlike
        /// Windows, where later calls on a closed operation fail.
        /// </summary>
        public void Close() { }
    }
}

/// <summary>Lets C# await the Windows Runtime's operations and actions, as the real projection does.</summary>
public static class WindowsRuntimeSystemExtensions
{
    public static Task<TResult> AsTask<TResult>(this Windows.Foundation.IAsyncOperation<TResult> operation)
    {
        var source = new TaskCompletionSource<TResult>(TaskCreationOptions.RunContinuationsAsynchronously);
        operation.put_Completed((op, status) =>
        {
            if (status == Windows.Foundation.AsyncStatus.Completed) source.TrySetResult(op.GetResults());
            else if (status == Windows.Foundation.AsyncStatus.Canceled) source.TrySetCanceled();
            else source.TrySetException(op.ErrorCode);
        });
        return source.Task;
    }

    public static Task AsTask(this Windows.Foundation.IAsyncAction action)
    {
        var source = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        action.put_Completed((op, status) =>
        {
            if (status == Windows.Foundation.AsyncStatus.Completed) source.TrySetResult(true);
            else if (status == Windows.Foundation.AsyncStatus.Canceled) source.TrySetCanceled();
            else source.TrySetException(op.ErrorCode);
        });
        return source.Task;
    }

    public static TaskAwaiter<TResult> GetAwaiter<TResult>(this Windows.Foundation.IAsyncOperation<TResult> operation)
        => operation.AsTask().GetAwaiter();

    public static TaskAwaiter GetAwaiter(this Windows.Foundation.IAsyncAction action)
        => action.AsTask().GetAwaiter();
}

namespace Windows.Foundation.Collections
{
    /// <summary>A set of named values, as app service messages carry them.</summary>
    public sealed class ValueSet : global::System.Collections.Generic.Dictionary<string, object> { }
}
