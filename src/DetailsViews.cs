/*
 * Wraps a slave device for the property grid and tells the views when to redraw.
 * SlaveDevicePresenter holds the device currently shown. Show and Refresh raise Changed, which the
 * views use to rebind to Device and to a freshly filtered Variables list.
 */
using System.ComponentModel;

namespace MasterModbus.Presentation.Details.Views;

public class SlaveDeviceViewModel(SlaveDevice device, TreeNodeEx node, GetInterfaceService getInterface)
{
    /// <summary>
    /// Writes the device first, then copies the same value into the tree node's text, keeping the
    /// tree label in step.
    /// </summary>
    public string Name { get => device.Name; set => node.Text = device.Name = value; }
    /// <summary>
    /// Unknown names go through GetInterfaceService, so the grid cannot store an unlisted port.
    /// </summary>
    public string Interface { get => device.Interface; set => device.Interface = getInterface.Get(value); }
    public byte Address { get => device.Address; set => device.Address = value; }
    [Browsable(false)] public Guid Id => device.Id;
}

public class SlaveDeviceViewModelFactory(SlaveDevicesComponent slaveDevicesComponent, TreeNodeCollection treeNodeRepository, GetInterfaceService getInterface)
{
    /// <summary>
    /// The device's node must already be registered, or the indexer throws KeyNotFoundException.
    /// </summary>
    public SlaveDeviceViewModel Create(SlaveDevice device) => new(device, treeNodeRepository[device.Id], getInterface);
}

public class SlaveDevicePresenter(VariableComponent variableComponent, SlaveDevicesComponent slaveDevicesComponent, SlaveDeviceViewModelFactory viewModelFactory,
    Dictionary<VariableType, string> variableTypes, Dictionary<ModbusFunction, string> modbusFunctions, SlaveDeviceRepository slaveDeviceRepo,
    VariableModelRepository variableModelRepo, IOutputAdapter hostAdapter, ITruncateNameToMaxLengthService truncateNameToMaxLengthService,
    IShowInformationalMessageService showInformationalMessageService)
{
    public event Action Changed;
    public SlaveDeviceViewModel Device { get; private set; }
    public Dictionary<VariableType, string> VariableTypes => variableTypes;
    public Dictionary<ModbusFunction, string> ModbusFunctions => modbusFunctions;
    /// <summary>
    /// Before Show, Device is null and the list is empty; each read builds a new list.
    /// </summary>
    public List<VariableModel> Variables => variableModelRepo.Where(v => v.DeviceId == Device?.Id).ToList();

    public void Show(SlaveDevice device)
    {
        Device = viewModelFactory.Create(device);
        Refresh();
    }

    public void Refresh() => Changed?.Invoke();

    public void AddVariable()
    {
        variableComponent.Add(Device.Id);
        Refresh();
    }
}
