/*
 * Conversion factor per energy type; the constructor sets an empty type and a zero value instead
 * of null.
 */
namespace engineeringTool.Models
{
   public class EnergyUnitRateConversion
    {
        public EnergyUnitRateConversion()
        {
            energyType = string.Empty;
            conversionValue = 0;
        }
        public string energyType { get; set; }
        public double conversionValue { get; set; }
    }
}
