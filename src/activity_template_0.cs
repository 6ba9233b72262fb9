/*
 * Activity type whose hooks do nothing, keeping only the base class state.
 */
using UnityEngine;

public class activity_template_0 : INewActvity
{
    protected override void OnInitialize()
    {

    }

    protected override void UnInitialize()
    {

    }
}
