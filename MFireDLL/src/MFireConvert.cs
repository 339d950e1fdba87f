using System;

namespace MFireDLL
{
    /// <summary>
    /// Conversion factors and helpers for turning metric input into the imperial units used by the
    /// simulation. Every factor is multiplied by the metric value.
    /// </summary>
    public class MFireConvert
    {
        //this value is for Metric Heat Conductive is calc from FEET to METERS
        public static double THERMAL_CONDUCTIVITY_CONV_FACTOR = 0.5778;
        public static double FRICTION_FACTOR_CONV_FACTOR = 5391;
        public static double RESISTANCE_CONV_FACTOR = 8.953;
        // Conversion factor for thermal diffusivity is metric = square meter per second, IP = sq feet per hour
        public static double THERMAL_DIFFUSIVITY_CONV_FACTOR = 38750;
        public static double PASCALS_TO_INCH_WATER_GAUGE = 0.00401463079199;
        public static double METERS_TO_FEET = 3.280839895;
        public static double KILOGRAMS_TO_POUNDS = 2.20462262185;
        public static double KILOGRAMS_PER_CUBIC_METER_TO_POUNDS_PER_CUBIC_FOOT = 0.062428;
        public static double WATTS_TO_BTU_PER_MINUTE = 0.05687;
        public static double CUBIC_METER_PER_SECOND_TO_CUBIC_FEET_PER_MINUTE = 2118.88;

        // conversion factore for Square per seconed to Sq feet per hour
        public static double SQUARE_METER_PER_SECOND_TO_SQUARE_FEET_PER_HOUR = 38750.0775;
        public static double CONTAMINENT_PER_CUBIC_FOOT_OF_O2 = 1;
        public static double HEAT_PER_CUBIC_FOOT_OF_O2 = 0.0268391919932;
        // conversion factore is Mater per second to feet per second = 196.85039
        public static double EMISSION_RATE_SURFACE_AREA = 196.850394;
        

        /// <summary>
        /// Example: 20 C gives 1.8 * 20 + 32 = 68 F.
        /// </summary>
        public static double CelciusToFarenheit(double c) {
            return 1.8 * c + 32;
        }

        /// <summary>
        /// 5.0 / 9.0 is written with doubles so the division does not truncate to zero. Example: 68
        /// F gives 20 C.
        /// </summary>
        public static double FarenheitToCelcius(double f) {
            return (f - 32) * (5.0 / 9.0);
        }

        public static double PascalsToInWG(double pa) {
            // The result is in inches of water gauge. Example:
            // 1000 Pa gives about 4.01 in.
            return pa * MFireConvert.PASCALS_TO_INCH_WATER_GAUGE;
        }

        public static double MetersToFeet(double m) {
            return m * MFireConvert.METERS_TO_FEET;
        }

        public static double SquareMetersToSquareFeet(double m) {
            // Area scales with the square of the length factor, so 1 m² is about 10.76 ft².
            return m * Math.Pow(MFireConvert.METERS_TO_FEET, 2);
        }

        public static double CubicMetersToCubicFeet(double m) {
            // Volume scales with the cube of the length factor, so 1 m³ is about 35.31 ft³.
            return m * Math.Pow(MFireConvert.METERS_TO_FEET, 3);
        }
    }
}
