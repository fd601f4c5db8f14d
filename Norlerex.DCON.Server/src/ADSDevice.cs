using System;
using System.Threading.Tasks;

namespace Norlerex.DCON.Server
{
    public delegate void EmitResultHandler(MessageBuffer msg, AdsErrorCode adsError);

    public delegate void LoggerNotificationHandler(string message);

    public delegate void LoggerNotificationExHandler(string message, LogMessageType type);

    public delegate void DeviceCreateFailureHandler(MessageBuffer msg, uint slot);

    /// <summary>
    /// A device in a slot of the server. Plug-ins are found by this interface's name.
    /// </summary>
    public interface IADSDevice : IDisposable
    {
        string Name { get; }

        string Type { get; }

        void Write(MessageBuffer msg);

        void Read(MessageBuffer msg);

        void ReadWrite(MessageBuffer msg);
    }

    /// <summary>
    /// Base of every device: runs the requests of its slot on their own thread and reports the
    /// results through the _Emit…Result events, which the server turns into the ADS answers.
    /// </summary>
    public abstract class ADSDevice : IADSDevice
    {
        protected ADSDevice()
        {
        }

        /// <param name="msg">The create request (a <see cref="MessageBuffer"/>) or null.</param>
        protected ADSDevice(object msg) => CreateBuffer = msg as MessageBuffer;

        public event EmitResultHandler _EmitWriteResult;
        public event EmitResultHandler _EmitReadResult;
        public event EmitResultHandler _EmitReadWriteResult;
        public event LoggerNotificationHandler _LoggerNotification;
        public event LoggerNotificationExHandler _LoggerNotificationEx;
        public event DeviceCreateFailureHandler DeviceCreateFailure;

        /// <summary>Result of the last request.</summary>
        public AdsErrorCode adsError;

        public virtual string Name => GetType().Name;

        public virtual string Type => GetType().Name;

        /// <summary>Licence data of a licensed plug-in; null for a device that needs no licence.</summary>
        public NorlerexInfo OrderInfo { get; protected set; }

        /// <summary>True where the create data must hold user name and password.</summary>
        public virtual bool IsCredentialRequired => false;

        /// <summary>The request the device was created with.</summary>
        protected MessageBuffer CreateBuffer { get; }

        protected static bool IsRunningFromUnitTest => Norlerex.Common.UnitTest.UnitTestDetector.IsRunningFromUnitTest;

        public abstract void ThreadFuncAdsWrite(MessageBuffer msg);

        public abstract void ThreadFuncAdsRead(MessageBuffer msg);

        public abstract void ThreadFuncAdsReadWrite(MessageBuffer msg);

        public void Write(MessageBuffer msg) => Run(ThreadFuncAdsWrite, msg);

        public void Read(MessageBuffer msg) => Run(ThreadFuncAdsRead, msg);

        public void ReadWrite(MessageBuffer msg) => Run(ThreadFuncAdsReadWrite, msg);

        /// <summary>Runs the write on the calling thread; adsError holds its result afterwards.</summary>
        public void Write_Synchronous(MessageBuffer msg) => ThreadFuncAdsWrite(msg);

        /// <summary>Called before a special device is disposed.</summary>
        public virtual void DeleteDevice()
        {
        }

        protected void EmitWriteResult(MessageBuffer msg, AdsErrorCode error) => _EmitWriteResult?.Invoke(msg, error);

        protected void EmitReadResult(MessageBuffer msg, AdsErrorCode error) => _EmitReadResult?.Invoke(msg, error);

        protected void EmitReadWriteResult(MessageBuffer msg, AdsErrorCode error) => _EmitReadWriteResult?.Invoke(msg, error);

        protected void LoggerNotification(string message) => _LoggerNotification?.Invoke(message);

        protected void LoggerNotificationEx(string message, LogMessageType type) => _LoggerNotificationEx?.Invoke(message, type);

        protected void RaiseDeviceCreateFailure(uint slot, MessageBuffer msg) => DeviceCreateFailure?.Invoke(msg, slot);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        private void Run(Action<MessageBuffer> threadFunc, MessageBuffer msg) =>
            Task.Run(() =>
            {
                try
                {
                    threadFunc(msg);
                }
                catch (Exception e)
                {
                    Logger.LogError($"[{Name}] {threadFunc.Method.Name}: {e.Message}");
                }
            });
    }
}
