/*
 * Chooses the family of path provider, value processor and downloader that fits a detected
 * hardware type. Callers get a concrete factory from GetFactory and then ask it for the three
 * parts. Each factory passes the download service it was given on to the downloader it creates.
 */
using Norlerex.Ast.Communication.FinalResults.DownloadPathProvider;
using Norlerex.Ast.Communication.FinalResults.Factory.Platforms;
using Norlerex.Ast.Communication.FinalResults.FinalResultDownloader;
using Norlerex.Ast.Communication.FinalResults.ValueProcessor;
using Norlerex.Ast.Communication.HardwareDetection;
using Norlerex.Ast.Communication.Infrastructure.DownloadService;

namespace Norlerex.Ast.Communication.FinalResults.Factory
{
    public abstract class AbstractFinalResultFactory
    {
        public abstract IDownloadPathProvider CreateDownloadPathProvider();
        public abstract AbstractValueProcessor CreateValueProcessor();
        public abstract IFinalResultDownloader CreateFinalResultDownloader();

        /// <summary>
        /// Every value other than Ast40, including Ast11 and any unlisted type, gets the AST11
        /// factory.
        /// </summary>
        public static AbstractFinalResultFactory GetFactory(HardwareType hardwareType, IDownloadService downloadService)
        {
            switch (hardwareType)
            {
                case HardwareType.Ast11:
                    return new FinalResultFactoryAst11(downloadService);
                case HardwareType.Ast40:
                    return new FinalResultFactoryAst40(downloadService);
                default:
                    return new FinalResultFactoryAst11(downloadService);
            }
        }
    }
}
