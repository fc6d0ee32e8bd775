namespace SC
{
    /// <summary>"Техпролив..." and "Отпуск топлива..."; its work comes with the fuel station issue.</summary>
    public class ТехпроливUserControl : EntitledUserControl, IPreinit
    {
        public enum FuellingMode
        {
            Tech,
            Check
        }

        public FuellingMode Mode { get; set; }

        public ТехпроливUserControl() { Title = "Техпролив"; }

        void IPreinit.Preinit()
        {
            Title = Mode == FuellingMode.Tech ? "Техпролив" : "Отпуск топлива";
        }
    }
}
