/*
 * Wraps another sequence generator and emits an extra PSDT command just before each command that
 * starts with COMP. The PSDT command is built from settings and the payment context. All other
 * commands pass through unchanged and in their original order.
 */
namespace SC.Controls.Check
{
    using SC.Properties;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    internal class PSDTSequenceGenerator : IEkkrSequenceGenerator
    {
        private readonly БКСPaymentContext ctx;
        private readonly IEkkrSequenceGenerator inner;

        public PSDTSequenceGenerator(IEkkrSequenceGenerator inner, БКСPaymentContext ctx)
        {
            this.inner = inner;
            this.ctx = ctx;
        }

        public IEnumerable<string> GenerateSequence()
        {
            foreach (string command in this.inner.GenerateSequence())
            {
                if (command.StartsWith("COMP"))
                {
                    yield return this.PSDT;
                }
                yield return command;
            }
        }

        /// <summary>
        /// Rebuilt on each use from the current Settings.Default and ctx. The fee is multiplied by
        /// 100 and truncated to a long, so 1.237 gives 123. The two flags become 1 or 0.
        /// </summary>
        private string PSDT
        {
            get
            {
                Settings settings = Settings.Default;
                return "PSDT{0:Ё}{1:Ё}{2:Ё}{3:Ё}{4:Ё}{5:D10}{6:D1}{7:D1}".FormatWith((LLV) settings.Terminal_AquirerID, (LLV) this.ctx.TerminalID, (LLV) settings.Terminal_OperationType, (LLV) this.ctx.PAN, (LLV) this.ctx.AuthCode, (long) (settings.Terminal_Fee * 100M), settings.Terminal_RequireCashierSignature ? 1 : 0, this.ctx.RequireSignVerif ? 1 : 0);
            }
        }
    }
}
