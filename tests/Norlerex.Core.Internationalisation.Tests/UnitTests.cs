using Norlerex.Core.Internationalisation.Units.Model;
using Norlerex.Core.Internationalisation.Units.Region;
using Xunit;

namespace Norlerex.Core.Internationalisation.Tests;

public class UnitTests
{
    [Fact]
    public void PicksBestUnitForCultureAndConverts()
    {
        var units = new UnitsForCulture("en", "us");
        Assert.Equal(TorqueUnits.FootPound.Id, units.BestTorque().Id);

        var torque = new Torque(150m, TorqueUnits.NewtonCentimeter);
        Assert.Equal(1.5m, torque.ValueInBaseUnit);
        Assert.Equal(150m, torque.ConvertToFormat(TorqueUnits.NewtonCentimeter).Value);
    }

    [Theory]
    [InlineData("de", "at", "torqueNewtonMeter", "forceNewton", "lengthMillimeter", "temperatureDegreeCelsius")] // region row named like the language
    [InlineData("en", "us", "torqueFootPound", "forcePoundForce", "lengthInch", "temperatureDegreeFahrenheit")]
    [InlineData("ja", "jp", "torqueKilogrammZentimeter", "forceKilogrammForce", "lengthMillimeter", "temperatureDegreeCelsius")]
    [InlineData("ja", "xx", "torqueNewtonMeter", "forceNewton", "lengthMillimeter", "temperatureDegreeCelsius")] // language without such row: fallback row
    [InlineData("xx", "us", "torqueNewtonMeter", "forceNewton", "lengthMillimeter", "temperatureDegreeCelsius")] // unknown language: fallback row
    public void ChoosesRowByLanguageRegionAndFallback(string language, string region, string torque, string force, string length, string temperature)
    {
        var units = new UnitsForCulture(language, region);

        Assert.Equal(torque, units.BestTorque().Id);
        Assert.Equal(force, units.BestForce().Id);
        Assert.Equal(length, units.BestLength().Id);
        Assert.Equal(temperature, units.BestTemperature().Id);
    }

    [Fact]
    public void ConvertsOffsetUnitsBothWays()
    {
        Assert.Equal(100m, TemperatureUnits.DegreeFahrenheit.ToBaseUnit(212m));
        Assert.Equal(1m, new Length(25.4m).ConvertToFormat(LengthUnits.Inch).Value, 10);
        Assert.Equal(32m, TemperatureUnits.DegreeFahrenheit.FromBaseUnit(0m));
    }
}
