namespace ObveDex.Mobile.Common
{
    /// <summary>An air temperature in degrees Celsius, as the instrument corrects its distances with it.</summary>
    public struct Temperature
    {
        private readonly double m_Value;

        private Temperature(double celsius)
        {
            m_Value = celsius;
        }

        public static explicit operator Temperature(double celsius)
        {
            return new Temperature(celsius);
        }

        public static explicit operator double(Temperature temperature)
        {
            return temperature.m_Value;
        }
    }

    /// <summary>An air pressure in hectopascals, as the instrument corrects its distances with it.</summary>
    public struct Pressure
    {
        private readonly double m_Value;

        private Pressure(double hectopascals)
        {
            m_Value = hectopascals;
        }

        public static explicit operator Pressure(double hectopascals)
        {
            return new Pressure(hectopascals);
        }

        public static explicit operator double(Pressure pressure)
        {
            return pressure.m_Value;
        }
    }
}
