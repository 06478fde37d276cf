/*
 * Keeps each slave device's interface name within the known port list and renames a device's
 * variables. AddDeviceInterfaceToRepositoryService fills InterfaceRepository from the output
 * adapter. GetInterfaceService checks names against that list, and SlaveDevicesComponent applies
 * the check before storing a device in the shared SlaveDeviceRepository.
 * RenameDeviceVariablesService reads the device's current name from that repository.
 */
using Jalmenex.DeviceTemplates.InfrastructureLayer.Details;
using Jalmenex.ExternalInterfaces.Interfaces;

namespace MasterModbus.Application;

public class GetInterfaceService(SlaveDeviceRepository slaveDeviceRepo, InterfaceRepository interfaceRepo)
{
    /// <summary>
    /// A listed name passes through. Any other name, null included, becomes the first stored port,
    /// or null if none is stored: with COM1 and COM3 stored, COM3 stays COM3 while COM9 gives COM1.
    /// </summary>
    public string Get(string name) => interfaceRepo.Contains(name) ? name : interfaceRepo.FirstOrDefault();
}

public class AddDeviceInterfaceToRepositoryService(IOutputAdapter hostAdapter)
{
    /// <summary>
    /// Appends without clearing, so a second call stores each name twice; Get still gives the same
    /// results.
    /// </summary>
    public void AddTo(InterfaceRepository repository) => repository.AddRange(hostAdapter.GetDeviceInterfaces());
}

public class SlaveDevicesComponent(SlaveDeviceRepository slaveDeviceRepo, IOutputAdapter hostAdapter, VariableModelRepository variableModelRepo, GetInterfaceService getInterface)
{
    public List<SlaveDevice> Devices => slaveDeviceRepo;

    public void Add(SlaveDevice device)
    {
        device.Interface = getInterface.Get(device.Interface);
        slaveDeviceRepo.Add(device);
    }
}

public interface ITruncateNameToMaxLengthService { }

public class TruncateNameToMaxLengthService : ITruncateNameToMaxLengthService { }

public interface IShowInformationalMessageService { }

public class RenameDeviceVariablesService(SlaveDeviceRepository slaveDeviceRepo, VariableModelRepository variableModelRepo, IOutputAdapter hostAdapter)
{
    public void Rename(Guid deviceId)
    {
        // Find gives null for an unknown id, so the id must belong to a stored device.
        var prefix = slaveDeviceRepo.Find(d => d.Id == deviceId).Name + "_";
        // Names that already carry the prefix are skipped, so a repeat call changes nothing: Pump
        // turns Variable1 into Pump_Variable1 once, and after a rename to Tank the next call gives
        // Tank_Pump_Variable1.
        foreach (var variable in variableModelRepo.Where(v => v.DeviceId == deviceId && !v.Name.StartsWith(prefix))) variable.Name = prefix + variable.Name;
    }
}

public class UpdateVariableByRemoteService(VariableModelRepository variableModelRepo, SlaveDeviceRepository slaveDeviceRepo) { }

public class LoadDeviceTemplateDataService(ReadDeviceTemplateFromFileService readDataService) { }

public class SaveDeviceTemplateService(WriteDataToFileService writeModelTemplateService) { }

public class ImportDeviceFromTemplateService(LoadDeviceTemplateDataService loadDeviceTemplateService, IDeviceTemplateHost deviceTemplateHost,
    SlaveDeviceRepository slaveDeviceRepo, IOutputAdapter hostAdapter, VariableModelRepository variableModelRepo, GetInterfaceService getInterface,
    OpenFileDialogPresenter openFileDialogPresenter) { }

public class ExportDeviceTemplateService(SaveDeviceTemplateService saveModelTemplateService, OpenFileDialogPresenter openFileDialogPresenter,
    SlaveDeviceRepository slaveDeviceRepo, VariableModelRepository variableModelRepo) { }
