using System;

/// <summary>
/// Marks a static method as a GM console command: the console runs it when a typed line starts
/// with Name.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class CommandItemAttribute : Attribute
{
    public string Name;
    public string Description;
    public string Usage;

    public CommandItemAttribute(string name, string description, string usage)
    {
        Name = name;
        Description = description;
        Usage = usage;
    }
}
