/*
 * Adds a variable to a device, numbered by that device's own count: a device holding two variables
 * gets Variable3.
 */
namespace MasterModbus.Application.Variables;

public class VariableComponent(SlaveDeviceRepository slaveDeviceRepo, VariableModelRepository variableModelRepo, IOutputAdapter hostAdapter)
{
    public void Add(Guid deviceId) =>
        variableModelRepo.Add(new() { DeviceId = deviceId, Name = $"Variable{variableModelRepo.Count(v => v.DeviceId == deviceId) + 1}" });
}
