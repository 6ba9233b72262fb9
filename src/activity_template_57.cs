using UnityEngine;

/// <summary>
/// Activity type whose hooks do nothing, keeping only the base class state.
/// </summary>
public class activity_template_57 : INewActvity
{
    protected override void OnInitialize()
    {

    }

    protected override void UnInitialize()
    {

    }
}
