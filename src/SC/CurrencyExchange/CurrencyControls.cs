namespace SC.CurrencyExchange
{
    // Screens of the currency menu; their work comes with the currency exchange issue.

    public class ProgramControl : EntitledUserControl
    {
        public ProgramControl() { Title = "Классификатор валют"; }
    }

    public class SetExchangeRateC2CControl : EntitledUserControl
    {
        public SetExchangeRateC2CControl() { Title = "Кросс-курсы валют"; }
    }

    public class RegisterExchangeControl : EntitledUserControl
    {
        public RegisterExchangeControl() { Title = "Обмен валют"; }
    }

    public class ServiceOperationControl : EntitledUserControl
    {
        public ServiceOperationControl() { Title = "Служебная операция с валютой"; }
    }

    public class RegisterTotalsControl : EntitledUserControl
    {
        public RegisterTotalsControl() { Title = "Документ подведения итогов по валюте"; }
    }
}

namespace SC.CurrencyExchange.Properties
{
}
