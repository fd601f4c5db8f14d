/*
 * Maps a detected hardware type to the object that writes a program number to that device. Ast11
 * gets the Ast11 algorithm, and Ast5 and Ast5S each get their own instance of the Ast5 algorithm.
 * Any other type falls back to a sender whose write always reports false.
 */
using System.Collections.Generic;
using Norlerex.Ast.Communication.Settings.Algorithms.Implementations.Ast11;
using Norlerex.Ast.Communication.Settings.Algorithms.Implementations.Ast5;
using Norlerex.Ast.Communication.Infrastructure.DownloadService;
using Norlerex.Ast.Communication.Infrastructure.HttpClient;
using Norlerex.Ast.Communication.HardwareDetection;

namespace Norlerex.Ast.Communication.Settings.Algorithms
{
    public class AlgorithmForSendingSettings : IAlgorithmForSendingSettings
    {
        /// <summary>
        /// Static, so every instance of this class shares these senders and the clients inside them
        /// for the life of the process.
        /// </summary>
        private static readonly Dictionary<HardwareType, IConcreteSenderForSettings> Dictionary =
            new Dictionary<HardwareType, IConcreteSenderForSettings>()
            {
                {HardwareType.Ast11, new Ast11SettingsAlgorithm(new DefaultHttpClient(),new DefaultDownloadService(),new Ast11SettingsParsingService()) },
                { HardwareType.Ast5, new Ast5SettingsAlgorithm(new DefaultHttpClient(),new DefaultDownloadService(),new Ast5SettingsParsingService()) },
                { HardwareType.Ast5S, new Ast5SettingsAlgorithm(new DefaultHttpClient(),new DefaultDownloadService(),new Ast5SettingsParsingService()) }
            };
        
        private readonly IConcreteSenderForSettings DefaultDownloadService =
            new Implementations.Default.DefaultSettingsAlgorithm();

        public IConcreteSenderForSettings GetSenderFor(HardwareType hardwareType)
        {
            // An unknown type gets the fallback rather than an exception; AstSettingsService
            // recognises that case by the fallback's type.
            if (!Dictionary.ContainsKey(hardwareType))
            {
                return DefaultDownloadService;
            }

            return Dictionary[hardwareType];
        }
    }
}
