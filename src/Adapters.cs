/*
 * Supplies the computer's serial port names from SerialPort.GetPortNames, which the application
 * layer stores as the interfaces a slave device may use.
 */
namespace MasterModbus.Presentation.Adapters;

public interface IOutputAdapter { string[] GetDeviceInterfaces(); }

public class OutputAdapter(ICommandProcessor commandProcessor, IEventAggregator eventAggregator) : IOutputAdapter
{
    /// <summary>
    /// Empty when the computer has no port.
    /// </summary>
    public string[] GetDeviceInterfaces() => System.IO.Ports.SerialPort.GetPortNames();
}

public class LogicContextEventHandler(SlaveDevicePresenter presenter, VariableComponent variableComponent,
    SlaveDevicesComponent slaveDevicesComponent, UpdateVariableByRemoteService updateVariableByRemoteService) : IEventHandler<LogicContextEvent>
{
    public void Handle(LogicContextEvent @event) { }
}
