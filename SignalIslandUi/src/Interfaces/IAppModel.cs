/*
 * Combines graphics, turbo and processor data with start and stop control into one model, plus an
 * event for exceptions thrown on a thread.
 */
using SignalIslandCommon.Interfaces;

namespace SignalIslandUi.Interfaces
{
    public interface IAppModel : IGraphicsData, ITurboData, IProcessorData, IDataSourceControl
    {
        event ThreadExceptionDelegate ExceptionWasThrownOnThread;
    }

    public interface IDataSourceControl
    {
        void StartData();

        void StopData();
    }
}
