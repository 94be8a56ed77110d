/*
 * Same shape as EnergyUnitRateConversion, used by the mapping types; it starts with an empty
 * energy type and a zero value.
 */
namespace engineeringTool.Models
{
   public class MappingEnergyUnitRateConversion
    {
        public MappingEnergyUnitRateConversion()
        {
            energyType = string.Empty;
            conversionValue = 0;
        }
        public string energyType { get; set; }
        public double conversionValue { get; set; }
    }
}
