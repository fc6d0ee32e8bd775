namespace SC.ПТКС
{
    // Screens of the ПТКС menu; their work comes with the ПТКС issue.

    public class PTKCDatabaseControl : EntitledUserControl
    {
        public PTKCDatabaseControl() { Title = "ПТКС: получатели платежей"; }
    }

    public class PaymentControl : EntitledUserControl
    {
        public PaymentControl() { Title = "ПТКС: платёж"; }
    }
}
