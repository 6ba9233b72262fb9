using UnityEngine;

/// <summary>
/// Activity type with empty hooks; GetData returns the stored data string as a one-element array.
/// </summary>
public class activity_template_53 : INewActvity
{
    protected override void OnInitialize()
    {

    }

    protected override void UnInitialize()
    {
    }

    public override object[] GetData()
    { 
        return new object[]{ ActivityData };
    }
}
