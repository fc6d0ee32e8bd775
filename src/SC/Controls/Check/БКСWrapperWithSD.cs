using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dalmera.Терминал;

namespace SC.Controls.Check
{
    /// <summary>
    /// A receipt paid by card on the Dalmera terminal: the cashless sum (Безнал1) is charged on
    /// the terminal first, then the receipt goes out with PSDT before COMP. A declined payment
    /// stops the receipt with the response code's description.
    /// </summary>
    class БКСWrapperWithSD : IEkkrSequenceGenerator
    {
        readonly IEkkrSequenceGenerator inner;
        readonly CustomCheck check;
        readonly Registrator FR;
        readonly IWin32Window window;

        public БКСWrapperWithSD(IEkkrSequenceGenerator inner, CustomCheck check, Registrator FR, IWin32Window window)
        {
            this.inner = inner;
            this.check = check;
            this.FR = FR;
            this.window = window;
        }

        public IEnumerable<string> GenerateSequence()
        {
            var sum = check.Безнал1 ?? 0;
            if (sum <= 0)
                throw new InvalidOperationException("Не указана сумма оплаты картой");
            BackgroundOperation.ReportProgress("Оплата картой на терминале: {0:N2}", sum);
            TransactionInfo info;
            ISO8583_ResponseCode code;
            using (var terminal = new BsConnection(Properties.Settings.Default.Terminal_Address))
                info = terminal.Sale(sum, out code);
            if (code.Value != 0)
                throw new InvalidOperationException("Оплата картой не проведена: " + code.Description);
            var ctx = new БКСPaymentContext {
                TerminalID = info.TerminalID, PAN = info.PAN, AuthCode = info.AuthCode, RequireSignVerif = info.RequireSignVerif
            };
            foreach (var command in new PSDTSequenceGenerator(inner, ctx).GenerateSequence())
                yield return command;
        }
    }
}
