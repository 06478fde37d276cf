/*
 * Builds the module's tree: the root container adds one node per slave device, and each node
 * carries content that is built on request. The add-device and toolbar commands run through
 * ICommandProcessor. Every device node made by one SlaveDeviceNodeContainerFactory shares a single
 * SplitContainer, presenter and pair of views. Reading a node's Content first points the presenter
 * at that node's device, so the same controls show whichever device was read last. The device's
 * node must be registered before its content is read, because the view model looks the node up by
 * device id.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Jalmenex.DeviceTemplates.InfrastructureLayer.Adapters;
using TreeNodeCollection = MasterModbus.Data.TreeNodeCollection;

namespace MasterModbus.Presentation.Details;

public class MasterModbusNodeCommandFactory(SlaveDevicesComponent slaveDevicesComponent, ICommandProcessor commandProcessor, GetInterfaceService getInterface,
    ImportDeviceFromTemplateService importDeviceFromTemplateService, ExportDeviceTemplateService exportDeviceTemplateService)
{
    /// <summary>
    /// Numbers the device by the current count, so with two devices it is SlaveDevice3 even if a
    /// device already has that name. The device is stored with its interface checked before its
    /// tree node is built.
    /// </summary>
    public NCommand CreateAddSlaveDeviceCommand(MasterModbusNodeContainer container) => new("Add slave device", () => commandProcessor.Execute(() =>
    {
        var device = new SlaveDevice { Name = $"SlaveDevice{slaveDevicesComponent.Devices.Count + 1}" };
        slaveDevicesComponent.Add(device);
        container.AddDeviceNode(device);
    }));

    public NCommand CreateAddDeviceFromTemplateCommand(MasterModbusNodeContainer container) => new("Add device from template", () => { });
}

public class ToolbarCommandFactory(ICommandProcessor commandProcessor, RenameDeviceVariablesService renameDeviceVariablesService)
{
    /// <summary>
    /// Rename is followed by Refresh, whose Changed event makes the table rebind and show the new
    /// names.
    /// </summary>
    public ToolStrip Create(SlaveDevicePresenter presenter) =>
        new() { Items = { new ToolStripButton("Add variable", null, (_, _) => commandProcessor.Execute(presenter.AddVariable)),
            new ToolStripButton("Rename variables", null, (_, _) => commandProcessor.Execute(() => { renameDeviceVariablesService.Rename(presenter.Device.Id); presenter.Refresh(); })) } };
}

public class SlaveDeviceNodeContainer(Func<Control> content) : Component, INodeContainer
{
    /// <summary>
    /// Calls the factory function on every read, so each read shows the node's device again.
    /// </summary>
    public Control Content => content();
    public TreeNodeEx Node { get; set; }
}

public class SlaveDeviceNodeContainerFactory(SlaveDevicesComponent slaveDevicesComponent, TreeNodeCollection treeNodeRepository,
    SlaveDeviceTopView topView, Lazy<VariableTableView> lazyView, SlaveDevicePresenter presenter)
{
    /// <summary>
    /// Built once and handed out by every container this factory creates.
    /// </summary>
    private SplitContainer _content;

    public SlaveDeviceNodeContainer Create(SlaveDevice device) => new(() =>
    {
        presenter.Show(device);
        return _content ??= new() { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, Panel1 = { Controls = { topView } }, Panel2 = { Controls = { lazyView.Value } } };
    });
}

public class MasterModbusNodeContainer(TreeNodeCollection treeNodeRepository, SlaveDevicesComponent slaveDevicesComponent, ICommandProcessor logicCommandProcessor,
    SlaveDeviceNodeContainerFactory nodeContainerFactory, MasterModbusNodeCommandFactory nodeCommandFactory, VariableComponent variableComponent,
    MasterModbusModel model) : Component, INodeContainer
{
    public Control Content { get; set; }
    public TreeNodeEx Node { get; set; }

    /// <summary>
    /// The node gets no commands; building it registers it under the device id and below the root.
    /// </summary>
    public void AddDeviceNode(SlaveDevice device) =>
        treeNodeRepository.AddDeviceNode(device.Id, new(nodeContainerFactory.Create(device), []) { Text = device.Name });

    /// <summary>
    /// Re-checks each stored interface against the current port list before building the node, so a
    /// port that is no longer listed becomes the first known one, or null.
    /// </summary>
    public void LoadStoreModels(GetInterfaceService getInterface)
    {
        foreach (var device in slaveDevicesComponent.Devices)
        {
            device.Interface = getInterface.Get(device.Interface);
            AddDeviceNode(device);
        }
    }
}

public class ShowInformationalMessageService : IShowInformationalMessageService { }

public class OpenFileDialogPresenter(ShowOpenFileDialog showOpenFileDialog, ShowSaveFileDialog showSaveFileDialog) { }
