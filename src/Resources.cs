/*
 * Fixed display labels for variable types, an unset Modbus function and the tree's root node.
 */
namespace MasterModbus.Presentation.Properties;

internal static class Resources
{
    internal const string BooleanName = "Bool", LongName = "Long", FloatName = "Float",
        ModbusFunctionNotDefined = "Not defined", MasterModbusTreeNodeName = "Master Modbus";
}
