/*
 * Supplies the AST40 parts: the AST40 path provider, the AST40 value processor and the same AST
 * downloader that AST11 uses. The download service given to the constructor is stored and passed
 * to each downloader created, and every Create call returns a new instance.
 */
using Norlerex.Ast.Communication.FinalResults.DownloadPathProvider;
using Norlerex.Ast.Communication.FinalResults.DownloadPathProvider.Implementations;
using Norlerex.Ast.Communication.FinalResults.FinalResultDownloader;
using Norlerex.Ast.Communication.FinalResults.FinalResultDownloader.Implementations;
using Norlerex.Ast.Communication.FinalResults.ValueProcessor;
using Norlerex.Ast.Communication.FinalResults.ValueProcessor.Implementations;
using Norlerex.Ast.Communication.Infrastructure.DownloadService;

namespace Norlerex.Ast.Communication.FinalResults.Factory.Platforms
{
    public class FinalResultFactoryAst40 : AbstractFinalResultFactory
    {
        /// <summary>
        /// Public here, unlike the private field in the AST11 factory. Its only use in this class
        /// is to construct the downloader.
        /// </summary>
        public IDownloadService DownloadService { get; }
        public FinalResultFactoryAst40(IDownloadService downloadService)
        {
            this.DownloadService = downloadService;
        }

        public override IDownloadPathProvider CreateDownloadPathProvider()
        {
            return new DownloadPathProviderAst40();
        }

        public override AbstractValueProcessor CreateValueProcessor()
        {
            return new ValueProcessorAst40();
        }

        public override IFinalResultDownloader CreateFinalResultDownloader()
        {
            // Every downloader from this factory shares the single download service given to the
            // constructor.
            return new FinalResultDownloaderAst(this.DownloadService);
        }
    }
}
