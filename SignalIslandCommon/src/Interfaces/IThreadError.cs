/*
 * Declares an event of an exception-taking delegate, through which implementers hand exceptions to
 * their subscribers.
 */
namespace SignalIslandCommon.Interfaces
{
    using System;

    public delegate void ThreadExceptionDelegate(Exception ex);

    public interface IThreadError
    {
        event ThreadExceptionDelegate ExceptionWasThrownOnThread;
    }
}
