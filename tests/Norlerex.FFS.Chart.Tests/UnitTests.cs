using nNorlerexGrid;
using Norlerex.FFS.Chart;
using Xunit;

public class UnitTests
{
    [Fact]
    public void RecalculateGoesThroughTheReferenceUnit()
    {
        Assert.Equal(119.98, (double)UnitCommon.Recalculate(MomentumEnum.FootPound, MomentumEnum.InchPound, 10.0), 2);
        Assert.Equal(1.0, (double)UnitCommon.Recalculate(Lengthes.Inch, Lengthes.Inch, 1.0), 6);
        Assert.Equal(2500.0, (double)UnitCommon.Recalculate(Lengthes.micro_m, Lengthes.micro_m, 2500.0), 6);
        Assert.Equal(68.0, (double)UnitCommon.Recalculate(Temperature.GradCelsius, Temperature.GradFahrenheit, 20.0), 6);
        // no factors for rotation speed: the value stays
        Assert.Equal(5.0, (double)UnitCommon.Recalculate(RotationSpeed.RoundsPerMinute, RotationSpeed.UmdrehugenProMinute, 5.0));
    }

    [Fact]
    public void SymbolsResolveToUnits()
    {
        Assert.Equal(MomentumEnum.Nm, new MomentumUnit(MomentumEnum.NewtonMeter).getUnit());
        Assert.Equal(MomentumEnum.Nm, CommonUnits.GetUnitFromSymbol("N m").getUnit());
        Assert.Equal(AngleStuff.degree, CommonUnits.GetUnitFromSymbol("Grad").getUnit());
        Assert.Null(CommonUnits.GetUnitFromSymbol("xyz"));
        Assert.Equal("m/s", UnitCommon.getDisplayUnit(new SpeedUnit(Speed.mps)));
    }

    [Fact]
    public void UnitSetComparesByValueAndSpeedFollowsLength()
    {
        var units = UnitSet.DeepClone(UnitSet.DefaultUnits);
        Assert.Equal(UnitSet.DefaultUnits, units);
        Assert.Equal(Speed.mmps, UnitSet.GetUserUnit(units, new SpeedUnit(Speed.InchPerSeccond)).getUnit());
        units.LengthUnit = new LengthUnit(Lengthes.Inch);
        Assert.NotEqual(UnitSet.DefaultUnits, units);
        Assert.Equal(Speed.mps, UnitSet.GetUserUnit(units, new SpeedUnit(Speed.mmps)).getUnit());
    }
}
