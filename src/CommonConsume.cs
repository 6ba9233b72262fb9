/// <summary>
/// common_consume.xml row: the currencies and items one action costs, as "id,count;id,count".
/// </summary>
public class CommonConsume
{
    public int ID;
    public string Capital;
    public string Item;
}
