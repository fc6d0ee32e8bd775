using System.ComponentModel;

namespace SC.CurrencyExchange
{
    /// <summary>A currency operation; the digit the register's documents carry.</summary>
    public enum OperationType
    {
        [Description("Купівля")]
        Купівля = 1,
        [Description("Продаж")]
        Продаж = 2,
        [Description("Сторно купівлі")]
        Сторно_купівлі = 3,
        [Description("Сторно продажу")]
        Сторно_продажу = 4,
        [Description("Конвертація")]
        Convertion = 6
    }
}
