/*
 * Builds a list of cab operations from the first child node. Child nodes with ID 1 become
 * KeyboardCommand and those with ID 2 become CombiSwitch, kept in received order.
 */
namespace ZusiFahrpultLib.ZusiRemote
{
    public class Operation
    {
        #region Properties
        public IEnumerable<IOperation> Operations => _operations;
        #endregion

        #region Variables
        private readonly List<IOperation> _operations = new ();
        #endregion

        public Operation(ZusiRemoteControlNode node)
        {
            // If the first child is not a node, Operations stays empty.
            if (node[0] is ZusiRemoteControlNode n)
            {
                foreach (var i in n.Children)
                {
                    // Attributes and nodes with any other ID are skipped.
                    if (i is ZusiRemoteControlNode ni)
                    {
                        switch (ni.ID) 
                        { 
                            case 1:
                                _operations.Add(new KeyboardCommand(ni));
                                break;
                            case 2:
                                _operations.Add(new CombiSwitch(ni));
                                break;
                        }
                    }
                }
            }
        }
    }
}
