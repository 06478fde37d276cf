/*
 * Defines slave device and variable records, with their value types and Modbus functions.
 */
namespace MasterModbus.Domain;

public enum VariableType { Bool, Int32, Float }

public enum ModbusFunction
{
    NotDefined, ReadCoils, ReadDiscrete, ReadHoldingRegisters, ReadInputRegisters, WriteSingleCoil, WriteSingleRegister,
    /// <summary>
    /// Members up to WriteSingleRegister take 0 to 6. The jump puts the multiple writes at 15 and
    /// 16, the standard Modbus function codes.
    /// </summary>
    WriteMultipleCoils = 0x0F, WriteMultipleRegisters,
}

public class SlaveDevice
{
    public Guid Id = Guid.NewGuid();
    public string Name, Interface;
    public byte Address = 1;
}

public class VariableModel
{
    public Guid DeviceId { get; set; }
    public string Name { get; set; }
    public VariableType Type { get; set; }
    public ModbusFunction Function { get; set; }
    public ushort Register { get; set; }
}

public class MasterModbusModel { }
