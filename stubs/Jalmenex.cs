// Stand-in for the host program's side: the interfaces and helpers that the module takes from it.
using System.Windows.Forms;

namespace CommandProcessor
{
    public interface ICommandProcessor { void Execute(Action command); }
    public interface IEventAggregator { IDisposable RegisterHandler<T>(IEventHandler<T> handler); }
    public interface IEventHandler<in T> { void Handle(T @event); }
}

namespace Jalmenex.ExternalInterfaces
{
    public interface IModuleHost { }
    public interface IModelInfo { }
    public interface INodeContainer : IDisposable { Control Content { get; } TreeNodeEx Node { get; set; } }
    public interface IModule { void Initialize(IModuleHost host); INodeContainer CreateNodeContainer(IModelInfo modelInfo); }
    public class NotImplementInterfaceException<T> : Exception { }
    public class LogicContextEvent { }
    public class TreeNodeEx : TreeNode
    {
        public readonly INodeContainer Container;
        public readonly NCommand[] Commands;
        public TreeNodeEx(INodeContainer container, NCommand[] commands) => (Container, Commands, container.Node) = (container, commands, this);
    }
}

namespace Jalmenex.ExternalInterfaces.Interfaces { public interface IDeviceTemplateHost { } }

namespace Jalmenex.DeviceTemplates.InfrastructureLayer.Details
{
    public class ReadDeviceTemplateFromFileService { }
    public class WriteDataToFileService { }
}

namespace Jalmenex.DeviceTemplates.InfrastructureLayer.Adapters
{
    public class ShowOpenFileDialog(IWin32Window owner) { }
    public class ShowSaveFileDialog { }
}

namespace Nevron.UI.WinForm.Controls
{
    public class NCommand(string text, Action click) { public string Text => text; public void Click() => click(); }
}
