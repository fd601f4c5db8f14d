// The namespace UnitSet.cs imports. UnitSet copies itself with its own DeepClone, so no type of
// this namespace is used in this library.
namespace Norlerex.DataSavingTools
{
}
