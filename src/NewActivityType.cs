/// <summary>
/// An activity's main type; the server's and the settings' numbers are cast to it, and type N is
/// played by activity_template_N.
/// </summary>
public enum NewActivityType
{
    NewActivityType_None = -1,
}
