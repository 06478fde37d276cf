/*
 * Keeps the module's state in memory as plain lists and a map from device id to tree node.
 */
namespace MasterModbus.Data;

public class SlaveDeviceRepository : List<SlaveDevice> { }

public class VariableModelRepository : List<VariableModel> { }

public class InterfaceRepository : List<string> { }

public class TreeNodeCollection : Dictionary<Guid, TreeNodeEx>
{
    public TreeNodeEx RootNode;
    public void AddRootNode(TreeNodeEx node) => RootNode = node;
    /// <summary>
    /// Needs AddRootNode first; a repeated id replaces the entry but adds another child node.
    /// </summary>
    public void AddDeviceNode(Guid deviceId, TreeNodeEx node) => RootNode.Nodes.Add(this[deviceId] = node);
}
