/// <summary>
/// Kind of a FormulaNode.
/// </summary>
public enum NodeType
{
    NODE_TYPE_OP,
}
