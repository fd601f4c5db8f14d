/*
 * Records the outcome of one position in a sequence, with an optional AST result that can be
 * attached after creation.
 */
using System;

namespace Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process
{
    public class SingleProcessResult
    {
        public DateTime DateTime { get; set; }

        public int SequenceIdentifier { get; set; }

        public int Position { get; set; }

        public bool WasPositionIO { get; set; }

        public AstResult AstResult { get; private set; }

        /// <summary>
        /// True once AddAstResult has been given a non-null result.
        /// </summary>
        public bool HasAstResult
        {
            get { return AstResult != null; }
        }

        public void AddAstResult(AstResult astResult)
        {
            AstResult = astResult;
        }
    }
}
