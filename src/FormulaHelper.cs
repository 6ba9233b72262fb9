/// <summary>
/// Nodes of a formula tree and operator precedence entries; a new FormulaNode is an operator node
/// with blank characters, zero value and sign, and no children.
/// </summary>
public class FormulaNode
{
    public NodeType type;
    public char op;
    public float value;
    public string chValue;
    public char from;
    public FormulaNode left;
    public FormulaNode right;
    public int sign;

    public FormulaNode()
    {
        type = NodeType.NODE_TYPE_OP;
        op = ' ';
        value = 0;
        from = ' ';
        sign = 0;
        chValue = string.Empty;
        left = null;
        right = null;
    }
}

public class Priority
{
    public char op;
    public int isp;
    public int icp;

    public Priority(char op, int isp, int icp)
    {
        this.op = op;
        this.isp = isp;
        this.icp = icp;
    }
}
