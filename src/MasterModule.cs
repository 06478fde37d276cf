/*
 * Sets up the Modbus master module for a host. Initialize builds one set of repositories and
 * services that the module keeps for its whole lifetime. CreateNodeContainer then uses them to
 * build the presenter, views, commands and root tree node for the module's tree. The slave device
 * and variable repositories are single instances given to every component, so the device list,
 * variable tables, template import and export, and the rename service all work on the same data.
 * Initialize must run first, because CreateNodeContainer reads the fields it sets, and the host
 * must also act as both command processor and event aggregator.
 */
using MasterModbus.Application;
using MasterModbus.Application.Variables;
using MasterModbus.Data;
using MasterModbus.Domain;
using MasterModbus.Presentation.Adapters;
using MasterModbus.Presentation.Details;
using MasterModbus.Presentation.Details.Views;
using MasterModbus.Presentation.Properties;
using MasterModbus.Presentation.Views;
using Nevron.UI.WinForm.Controls;
using Jalmenex.DeviceTemplates.InfrastructureLayer.Details;
using Jalmenex.ExternalInterfaces;
using Jalmenex.ExternalInterfaces.Interfaces;
using System;
using System.Collections.Generic;
using Jalmenex.DeviceTemplates.InfrastructureLayer.Adapters;

namespace MasterModbus.Main;

[Serializable]
internal class MasterModule : IModule
{
    /// <summary>
    /// All of these fields stay null until Initialize assigns them. After that, every node
    /// container this module creates shares them.
    /// </summary>
    private TreeNodeCollection _treeNodeRepository;
    private MasterModbusNodeCommandFactory _nodeCommandFactory;
    private SlaveDevicesComponent _slaveDevicesComponent;
    private VariableComponent _variableComponent;
    private GetInterfaceService _getInterface;
    private CommandProcessor.ICommandProcessor _logicCommandProcessor;
    private CommandProcessor.IEventAggregator _eventAggregator;
    private SlaveDeviceRepository _slaveDeviceRepo;
    private VariableModelRepository _variableModelRepo;
    private IOutputAdapter _hostAdapter;
    private RenameDeviceVariablesService _renameDeviceVariablesService;
    private ITruncateNameToMaxLengthService _truncateNameToMaxLengthService;
    private IShowInformationalMessageService _showInformationalMessageService;

    public void Initialize(IModuleHost host)
    {
        // The host is cast to both interfaces it must implement. If either cast fails,
        // initialization stops with an exception before anything is built.
        _logicCommandProcessor = host as CommandProcessor.ICommandProcessor ?? throw new NotImplementInterfaceException<CommandProcessor.ICommandProcessor>();
        _eventAggregator = host as CommandProcessor.IEventAggregator ?? throw new NotImplementInterfaceException<CommandProcessor.IEventAggregator>();

        _treeNodeRepository = new TreeNodeCollection();
        _slaveDeviceRepo = new SlaveDeviceRepository();
        _variableModelRepo = new VariableModelRepository();
        // This repository is kept only as a local. It is reached later through _getInterface,
        // which receives it below before the device interface is added to it.
        var interfaceRepository = new InterfaceRepository();

        _hostAdapter = new OutputAdapter(_logicCommandProcessor, _eventAggregator);
        _getInterface = new GetInterfaceService(_slaveDeviceRepo, interfaceRepository);

        var addDeviceInterfaceToRepositoryService = new AddDeviceInterfaceToRepositoryService(_hostAdapter);
        // Adds the device interface, backed by the host adapter, to the same repository instance
        // that _getInterface holds.
        addDeviceInterfaceToRepositoryService.AddTo(interfaceRepository);

        var readDataService = new ReadDeviceTemplateFromFileService();
        var loadDeviceTemplateService = new LoadDeviceTemplateDataService(readDataService);

        var showOpenFileDialog = new ShowOpenFileDialog(null);
        var showSaveFileDialog = new ShowSaveFileDialog();
        // A single dialog presenter serves both template import and template export.
        var openFileDialogPresenter = new OpenFileDialogPresenter(showOpenFileDialog, showSaveFileDialog);
        var importDeviceFromTemplateService = new ImportDeviceFromTemplateService(
            loadDeviceTemplateService,
            host as IDeviceTemplateHost, 
            _slaveDeviceRepo, _hostAdapter, 
            _variableModelRepo, _getInterface,
            openFileDialogPresenter);

        var writeModelTemplateService = new WriteDataToFileService();
        var saveModelTemplateService = new SaveDeviceTemplateService(writeModelTemplateService);
        var exportDeviceTemplateService = new ExportDeviceTemplateService(
            saveModelTemplateService,
            openFileDialogPresenter, 
            _slaveDeviceRepo, 
            _variableModelRepo);

        _showInformationalMessageService = new ShowInformationalMessageService();
        
        _slaveDevicesComponent = new SlaveDevicesComponent(_slaveDeviceRepo, _hostAdapter, _variableModelRepo, _getInterface);
        _variableComponent = new VariableComponent(_slaveDeviceRepo, _variableModelRepo, _hostAdapter);
        _truncateNameToMaxLengthService = new TruncateNameToMaxLengthService();


        // The import and export services are held only through this command factory, which turns
        // them into tree node commands.
        _nodeCommandFactory = new MasterModbusNodeCommandFactory(
            _slaveDevicesComponent,
            _logicCommandProcessor,
            _getInterface,
            importDeviceFromTemplateService,
            exportDeviceTemplateService);

        _renameDeviceVariablesService = new RenameDeviceVariablesService(_slaveDeviceRepo, _variableModelRepo, _hostAdapter);

    }

    /// <summary>
    /// The model info argument is ignored. Each call builds a new presenter, new views and a new
    /// root node, but all of them share the repositories and components from Initialize. Each call
    /// also adds another root node to the same tree node collection.
    /// </summary>
    public INodeContainer CreateNodeContainer(IModelInfo _)
    {
        // Only these three variable types get a display name for the presenter.
        var modbusVarTypes = new Dictionary<VariableType, string>()
        {
            { VariableType.Bool, Resources.BooleanName },
            { VariableType.Int32, Resources.LongName },
            { VariableType.Float, Resources.FloatName },
        };

        var presenter = new SlaveDevicePresenter(_variableComponent, _slaveDevicesComponent,
            new SlaveDeviceViewModelFactory(_slaveDevicesComponent, _treeNodeRepository, _getInterface),
            modbusVarTypes, GetModbusFunctions(), _slaveDeviceRepo, _variableModelRepo, _hostAdapter, _truncateNameToMaxLengthService, _showInformationalMessageService);

        var topView = new SlaveDeviceTopView(presenter) { Dock = System.Windows.Forms.DockStyle.Fill };
        var variableCommandFactory = new ToolbarCommandFactory(_logicCommandProcessor, _renameDeviceVariablesService);
        var updateVariableByRemoteService = new UpdateVariableByRemoteService(_variableModelRepo, _slaveDeviceRepo);
        // The variable table view is built only on the first access to Value. The logic context
        // event handler is registered at that moment too, not earlier.
        var lazyView = new Lazy<VariableTableView>(() =>
        {
            var variableTableView = new VariableTableView(presenter, variableCommandFactory) { Dock = System.Windows.Forms.DockStyle.Fill };
            var unsubscriber = _eventAggregator.RegisterHandler(new LogicContextEventHandler(presenter, _variableComponent, _slaveDevicesComponent, updateVariableByRemoteService));
            // Disposing the table view disposes the unsubscriber returned by RegisterHandler, so
            // the handler registration does not outlive the view.
            variableTableView.Disposed += (_, _) => unsubscriber.Dispose();
            return variableTableView;
        });

        
        var nodeContainerFactory = new SlaveDeviceNodeContainerFactory(
            _slaveDevicesComponent, _treeNodeRepository, 
            topView, lazyView, presenter);
        var rootNodeContainer = new MasterModbusNodeContainer(
            _treeNodeRepository,
            _slaveDevicesComponent,
            _logicCommandProcessor,
            nodeContainerFactory,
            _nodeCommandFactory,
            _variableComponent, new MasterModbusModel()) 
        { 
            Content = new RootView { Dock = System.Windows.Forms.DockStyle.Fill },
        };

        rootNodeContainer.Disposed += (_, _) =>
        {
            // Checking IsValueCreated avoids building the table view and registering its handler
            // only to dispose them again.
            if (lazyView.IsValueCreated)
            {
                lazyView.Value.Dispose();
            }
        };

        var rootNode = new TreeNodeEx(
            rootNodeContainer,
            new NCommand[]
            {
                _nodeCommandFactory.CreateAddSlaveDeviceCommand(rootNodeContainer),
                _nodeCommandFactory.CreateAddDeviceFromTemplateCommand(rootNodeContainer)
            })
        { 
            Text = Resources.MasterModbusTreeNodeName,
        };
        // The root node goes into the tree repository before the stored models are loaded into the
        // container.
        _treeNodeRepository.AddRootNode(rootNode);
        rootNodeContainer.LoadStoreModels(_getInterface);

        return rootNodeContainer;
        
    }


    /// <summary>
    /// Maps each Modbus function to its label: the standard function code as hex text, so
    /// ReadHoldingRegisters shows as 0x03 and WriteMultipleRegisters as 0x10, while NotDefined uses
    /// a localized resource string.
    /// </summary>
    private static Dictionary<ModbusFunction, string> GetModbusFunctions() =>
        new()
        {
            { ModbusFunction.ReadCoils, "0x01" },
            { ModbusFunction.ReadDiscrete, "0x02" },
            { ModbusFunction.ReadHoldingRegisters, "0x03" },
            { ModbusFunction.ReadInputRegisters, "0x04" },
            { ModbusFunction.WriteSingleCoil, "0x05" },
            { ModbusFunction.WriteSingleRegister, "0x06" },
            { ModbusFunction.WriteMultipleCoils, "0x0F" },
            { ModbusFunction.WriteMultipleRegisters, "0x10" },
            { ModbusFunction.NotDefined, Resources.ModbusFunctionNotDefined },
        };
    
    /// <summary>
    /// This member and GetIcon throw NotSupportedException on every call, so callers must not use
    /// them to get a name or icon for this module.
    /// </summary>
    public string GetTypeName() => throw new System.NotSupportedException();

    public System.Drawing.Image GetIcon() => throw new System.NotSupportedException();
}
